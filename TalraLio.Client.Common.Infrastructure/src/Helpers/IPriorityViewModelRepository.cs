using System;
using System.Collections.Generic;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// One view model per priority, kept up to date.
    /// </summary>
    public interface IPriorityViewModelRepository
    {
        IPriorityViewModel Retrieve(Priority priority);

        void Update(IList<Priority> priorities);

        void Delete(Guid id);
    }
}
