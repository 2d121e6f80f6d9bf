/*
 * Builds deadline state view models from API DeadlineState records, either for a single state or
 * for a whole list.
 */
using TalraLio.Client.API.Model.Deadline;
using TalraLio.Client.Models.Deadline;
using System.Collections.Generic;

namespace TalraLio.Client.Models.Helpers
{
    public interface IDeadlineStateViewModelBuilder
    {
        IList<IDeadlineStateViewModel> Build(IList<DeadlineState> states);
        IDeadlineStateViewModel Build(DeadlineState state);
    }
}
