/*
 * Each Create call returns a new, unopened CompoundFileWrapper; the caller must Open or Create it
 * before use.
 */
namespace TalraLio.Audio.Container.Selmeria.Wrappers
{
    internal class CompoundFileWrapperFactory : ICompoundFileWrapperFactory
    {
        public ICompoundFileWrapper Create()
        {
            return new CompoundFileWrapper();
        }
    }
}
