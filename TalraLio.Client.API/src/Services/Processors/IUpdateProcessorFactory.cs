/*
 * Returns an instance of whatever type T the caller names, with no constraint on T.
 */
namespace TalraLio.Client.API.Services.Processors
{
    internal interface IUpdateProcessorFactory
    {
        T Create<T>();
    }
}
