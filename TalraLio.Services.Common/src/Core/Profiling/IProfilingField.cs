/*
 * A profiling field that exposes an identifier through GetID.
 */
namespace TalraLio.Core.Profiling
{
    public interface IProfilingField
    {
        string GetID();
    }
}
