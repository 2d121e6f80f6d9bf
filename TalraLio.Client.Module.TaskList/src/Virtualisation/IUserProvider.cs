/*
 * A virtualised source of user items filtered by user type, search string or a set of Guids, with
 * online state and a search-term-changed event.
 */
using System;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Virtualisation;
using TalraLio.NetCommon;

namespace TalraLio.Client.Module.TaskList.Virtualisation
{
    public interface IUserProvider : IItemsProvider<User>, IItemsFilter<TalraLioUserType>, IItemsFilter<string>, IItemsFilter<System.Collections.Generic.IEnumerable<Guid>>
    {
        bool IsOnline { get; }

        event Action<string> SearchTermChanged;
    }
}
