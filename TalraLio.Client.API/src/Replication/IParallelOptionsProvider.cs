/*
 * Supplies the ParallelOptions used when running work in parallel.
 */
using System.Threading.Tasks;

namespace TalraLio.Client.API.Replication
{
    public interface IParallelOptionsProvider
    {
        ParallelOptions Get();
    }
}
