namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    /// <summary>
    /// The view that asks for a password inside a dialog window.
    /// </summary>
    public interface IInnerPassword
    {
    }
}
