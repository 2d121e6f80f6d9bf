namespace TalraLio.Client.API.Services.Wrappers.Rest.Mapping
{
    /// <summary>
    /// Maps one model to another (the REST task service's requests and responses to and from the
    /// client's models; implemented by the *Mapper classes beside it).
    /// </summary>
    public interface IMapper<in TSource, out TDestination>
    {
        TDestination Map(TSource source);
    }
}
