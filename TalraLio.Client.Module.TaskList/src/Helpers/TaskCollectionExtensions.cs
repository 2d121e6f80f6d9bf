using System;
using System.Collections.ObjectModel;
using System.Linq;
using TalraLio.Client.Module.TaskList.ViewModel;
using TalraLio.NetCommon;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    public static class TaskCollectionExtensions
    {
        /// <summary>
        /// Inserts the specified task in this collection, given the soonest time (kind of a tie-breaker) and threshold comparer.
        /// </summary>
        /// <param name="taskList">Collection object to insert into.</param>
        /// <param name="task">The task.</param>
        /// <param name="thresholdComparer">The comparer to use for determining where to insert the task.</param>
        public static void InsertInOrder(this Collection<ITaskViewModel> taskList, ITaskViewModel task, Func<ITaskViewModel, bool> thresholdComparer)
        {
            var item = taskList.FirstOrDefault(thresholdComparer);
            if (item == null)
            {
                taskList.Add(task);
                return;
            }

            taskList.Insert(taskList.IndexOf(item), task);
        }

        /// <summary>
        /// Inserts the specified task in to the collection in order based on folder type.
        /// </summary>
        /// <param name="taskList">Collection object to insert into.</param>
        /// <param name="task">The task.</param>
        /// <param name="folderType">The folder's type.</param>
        public static void InsertInOrder(this Collection<ITaskViewModel> taskList, ITaskViewModel task, TalraLioFolderType folderType)
        {
            if (folderType == TalraLioFolderType.CompletedFolder)
            {
                // Puts newer tasks first: with completions at 10:00 and 9:00, a task completed at
                // 9:30 goes between them.
                taskList.InsertInOrder(task, x => x.Completed < task.Completed);
            }
            else
            {
                taskList.InsertInOrder(task, x => x.Created < task.Created);
            }
        }

        /// <summary>
        /// Removes a range of tasks from the collection.
        /// </summary>
        /// <param name="taskList">Collection object to remove range from.</param>
        /// <param name="tasks">The tasks.</param>
        /// <returns>A value indicating success if any item was removed.</returns>
        public static bool RemoveAll(this Collection<ITaskViewModel> taskList, System.Collections.Generic.IEnumerable<ITaskViewModel> tasks)
        {
            var result = false;
            foreach (var task in tasks)
            {
                if (taskList.Remove(task))
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Sums the length of the filtered task list.
        /// </summary>
        /// <param name="taskList">Collection object to calculate sum length.</param>
        /// <param name="predicate">The predicate.</param>
        /// <returns></returns>
        public static long SumLength(this Collection<ITaskViewModel> taskList, Func<ITaskViewModel, bool> predicate)
        {
            // An empty or fully filtered list sums to zero.
            return taskList.Where(predicate).Sum(x => x.LengthLong);
        }
    }
}
