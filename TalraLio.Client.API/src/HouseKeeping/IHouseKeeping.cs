/*
 * Housekeeping step exposing readiness and a cancellable Process call.
 */
using System.Threading;

namespace TalraLio.Client.API.HouseKeeping
{
    public interface IHouseKeeping
    {
        bool IsReady { get; }

        void Process(CancellationToken cancellationToken);
    }
}
