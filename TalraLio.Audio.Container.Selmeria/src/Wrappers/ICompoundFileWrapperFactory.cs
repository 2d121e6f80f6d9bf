/*
 * Declares a factory that produces new compound file wrappers.
 */
namespace TalraLio.Audio.Container.Selmeria.Wrappers
{
    internal interface ICompoundFileWrapperFactory
    {
        ICompoundFileWrapper Create();
    }
}
