/*
 * Contract for copying an original task's comments onto one split task, given that split's index,
 * the split count and the overlap.
 */
using TalraLio.Client.API.Model;
using BHTask = TalraLio.Client.API.Model.Task;
using TalraLio.Client.Models;

namespace TalraLio.Client.Infrastructure.Helpers
{
    public interface ISplitCommentsHelper
    {
        void AddCommentsForSplitTask(ITaskViewModel originalTask, BHTask splitTask, int splitNumber, int totalSplits, int overlap);
    }
}
