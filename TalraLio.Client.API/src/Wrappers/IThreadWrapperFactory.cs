
namespace TalraLio.Client.API.Wrappers
{
    /// <summary>
    /// The public surface of <see cref="ThreadWrapperFactory"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface IThreadWrapperFactory
    {
        IThreadWrapper Create();
    }
}
