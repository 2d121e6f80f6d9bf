/*
 * Copies the non-deleted comments of an original task onto one split task. It divides the task
 * length evenly, keeps only comments falling inside the chosen split's window plus overlap, and
 * inserts copies whose positions are rebased to the split's start. Comments inside an overlap
 * region are copied into both neighbouring splits.
 */
using System;
using System.Linq;
using TalraLio.Client.API.Model;
using TalraLio.Client.Models;

namespace TalraLio.Client.Infrastructure.Helpers
{
    public class SplitCommentsHelper : ISplitCommentsHelper
    {
        public void AddCommentsForSplitTask(ITaskViewModel originalTask, Task splitTask, int splitNumber, int totalSplits, int overlap)
        {
            // Integer arithmetic throughout, so the result is rounded down. For example, length
            // 1000 over 3 splits gives 10000/3 = 3333, then /10 = 333. A totalSplits of 0 throws
            // DivideByZeroException.
            var splitLength = originalTask.Length * 10 / totalSplits / 10;
            var audioOffset = splitNumber * splitLength;
            var isLastSplit = splitNumber + 1 == totalSplits;
            // Overlap is scaled by 10 so it can be added directly to comment positions.
            var overlapToMilliseconds = overlap * 10;
            
            // Comments marked for deletion are skipped so they are not recreated on the split.
            originalTask.Comments
                .Where(x => x.Action != TaskCommentAction.Delete)
                .Where(CommentIsInSplitsAudioLength(audioOffset, overlapToMilliseconds, isLastSplit, splitLength))
                .ToList()
                .ForEach((x) => CreateCommentOnSplitTask(splitTask, x, audioOffset));
        }

        private static Func<ITaskCommentViewModel, bool> CommentIsInSplitsAudioLength(int audioOffset, int overlapToMilliseconds,
            bool isLastSplit, int splitLength)
        {
            // The window starts at the split's offset and ends splitLength plus the overlap later.
            // The last split has no upper bound, which catches comments past the rounded-down
            // boundary. With length 1000, 3 splits and overlap 5, split 0 keeps positions 0 to
            // 383.
            return (x) => x.Position >= audioOffset
                      && (isLastSplit || x.Position <= audioOffset + splitLength + overlapToMilliseconds);
        }

        private static void CreateCommentOnSplitTask(Task splitTask, ITaskCommentViewModel x, int audioOffset)
        {
            // Each copy gets a new Id and the Insert action, and CopyFromId links it back to the
            // source comment. The position becomes relative to the split, so 700 in split 2
            // (offset 666) becomes 34.
            splitTask.Comments.Add(new TaskComment()
            {
                Action = TaskCommentAction.Insert,
                Id = Guid.NewGuid(),
                Comment = x.Comment,
                CopyFromId = x.Id,
                Date = x.Date,
                ModifiedDate = x.ModifiedDate,
                Title = x.Title,
                UserDisplayName = x.UserDisplayName,
                Position = x.Position - audioOffset
            });
        }
    }
}
