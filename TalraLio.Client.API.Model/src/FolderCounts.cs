/*
 * Groups five FolderCount tallies for one folder: overall, pending, in progress, imminent and
 * overdue.
 */
using System;

namespace TalraLio.Client.API.Model
{
    public class FolderCounts
    {
        /// <summary>
        /// Creates a fresh FolderCount for each tally so none is null; the setters are private, so
        /// these references stay fixed after construction, while their contents can still be
        /// updated in place.
        /// </summary>
        public FolderCounts(Guid folderGuid)
        {
            this.FolderGuid = folderGuid;
            this.Count = new FolderCount();
            this.Pending = new FolderCount();
            this.InProgress = new FolderCount();
            this.Imminent = new FolderCount();
            this.Overdue = new FolderCount();
        }
        public Guid FolderGuid { get; private set; }
        public FolderCount Count { get; private set; }
        public FolderCount Pending { get; private set; }
        public FolderCount InProgress { get; private set; }
        public FolderCount Imminent { get; private set; }
        public FolderCount Overdue { get; private set; }
    }
}
