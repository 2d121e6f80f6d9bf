/*
 * Container for one batch of synchronised records: tasks, folders, folder links, texts, columns,
 * user rights, priorities and workflows. The constructor creates each list empty and the setters
 * are private. The lists are therefore never null, and callers fill them in place. SyncUpdate
 * later exposes them as read-only views.
 */
using System.Collections.Generic;

namespace TalraLio.Client.API.Data.Model
{
    public class SyncContent
    {
        public SyncContent()
        {
            Tasks = new List<Model.Task>();
            Folders = new List<Folder>();
            FolderObjects = new List<FolderObject>();
            LanguagesText = new List<LanguageText>();
            Columns = new List<Column>();
            UserRights = new List<UserRight>();
            Priorities = new List<Priority>();
            Workflows = new List<Workflow>();
        }

        public List<Model.Task> Tasks { get; private set; }
        public List<Folder> Folders { get; private set; }

        public List<FolderObject> FolderObjects { get; private set; }

        public List<LanguageText> LanguagesText { get; private set; }

        public List<Column> Columns { get; private set; }

        public List<UserRight> UserRights { get; private set; }

        public List<Priority> Priorities { get; private set; }

        public List<Workflow> Workflows { get; private set; }
    }
}
