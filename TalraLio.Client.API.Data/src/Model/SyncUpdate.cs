/*
 * Read-only view over a sync batch built from a header and a content container. The constructor
 * rejects null for either one. Each collection property returns a read-only wrapper over the
 * content's live list, so later additions to the SyncContent lists show through. Timestamps builds
 * a fresh SyncTimestamps from the header on each read.
 */
using TalraLio.Client.Common;
using System;
using System.Collections.Generic;

namespace TalraLio.Client.API.Data.Model
{
    public class SyncUpdate : ISyncUpdate
    {
        private readonly SyncHeader _header;
        private readonly SyncContent _content;

        public SyncUpdate(SyncHeader header, SyncContent content)
        {
            // Both checks run before either field is assigned, so no instance is created with a
            // missing part.
            if (header == null)
                throw new ArgumentNullException("header");
            if (content == null)
                throw new ArgumentNullException("content");

            _header = header;
            _content = content;
        }

        public SyncTimestamps Timestamps
        {
            get
            {
                // Returns a new object on every call, with Id fixed by SyncTimestamps.
                // ForceFullRefresh stays false because the header has no such field.
                return new SyncTimestamps
                {
                    Timestamp = _header.Timestamp,
                    LastResync = _header.LastResync,
                    LastFullRefresh = _header.LastFullRefresh,
                };
            }
        }

        public IReadOnlyCollection<Model.Task> Tasks { get { return _content.Tasks.AsReadOnly(); } }

        public IReadOnlyCollection<Folder> Folders { get { return _content.Folders.AsReadOnly(); } }

        public IReadOnlyCollection<LanguageText> LanguagesText { get { return _content.LanguagesText.AsReadOnly(); } }

        public IReadOnlyCollection<FolderObject> FolderObjects { get { return _content.FolderObjects.AsReadOnly(); } }

        public IReadOnlyCollection<Column> Columns { get { return _content.Columns.AsReadOnly(); } }

        public IReadOnlyCollection<UserRight> UserRights { get { return _content.UserRights.AsReadOnly(); } }

        public IReadOnlyCollection<Priority> Priorities { get { return _content.Priorities.AsReadOnly(); } }

        public IReadOnlyCollection<Workflow> Workflows { get { return _content.Workflows.AsReadOnly(); } }
    }
}
