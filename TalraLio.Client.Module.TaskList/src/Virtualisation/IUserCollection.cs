/*
 * A virtualising user collection with one extra call that increments its count delta.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Virtualisation;

namespace TalraLio.Client.Module.TaskList.Virtualisation
{
    public interface IUserCollection : IVirtualisingCollection<User>
    {
        void IncrementCountDelta();
    }
}
