/*
 * Paged search over tasks, adding an archived-task switch and option flags that are stored as an
 * integer data member. Unlike most sibling classes the predicate argument has no default, yet a
 * null or non-SearchPredicate value still ends up as an empty predicate.
 */
using System.Runtime.Serialization;
using TalraLio.Services.Common.Model.Search.Configuration;

namespace TalraLio.Services.Common.Model.Search
{
    [DataContract]
    public class TaskSearchParams : SearchParams<TaskSearch>
    {
        public TaskSearchParams(int page, int pageSize, ISearchPredicate<TaskSearch> predicate) 
            : base(page, pageSize, predicate as SearchPredicate<TaskSearch>)
        {
            Options = TaskSearchFlags.None;
        }
        
        [DataMember]
        public bool IncludeArchivedTasks { get; set; }

        [DataMember]
        public int OptionsInt { get; set; }

        /// <summary>
        /// Casts to and from OptionsInt, so unnamed bit combinations pass through unchanged.
        /// </summary>
        public TaskSearchFlags Options
        {
            get { return (TaskSearchFlags)OptionsInt; }
            set { OptionsInt = (int)value; }
        }
    }
}
