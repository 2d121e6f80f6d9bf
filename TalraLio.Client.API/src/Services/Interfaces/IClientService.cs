namespace TalraLio.Client.API.Services.Interfaces
{
    /// <summary>
    /// Marks a service that a session hands out through <see cref="IServiceProvider.GetService{T}"/>
    /// (ClientServiceFactory creates and caches them by type).
    /// </summary>
    public interface IClientService
    {
    }
}
