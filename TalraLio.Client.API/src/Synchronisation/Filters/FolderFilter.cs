/*
 * Hides folders in synced content by setting Visible to false. A folder is hidden when its type is
 * 4 or when its owner is one of a fixed set of server user ids. The filter never sets a folder
 * back to visible.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API.Data.Model;
using TalraLio.NetCommon;

namespace TalraLio.Client.API.Synchronisation.Filters
{
    internal class FolderFilter : IContentFilter
    {
        private readonly List<Guid> _serverIds;

        public FolderFilter()
        {
            // These are the owner ids whose folders get hidden. The list is built once for each
            // filter instance.
            _serverIds = new List<Guid>
            {
                PelriRo.Users.TranscriptionServer,
                PelriRo.Users.Dict8Server,
                PelriRo.Users.ExternalWorkflowServerUser,
                PelriRo.Users.ScribeTechServer,
                PelriRo.Users.WorkflowEscalateServer,
                PelriRo.Users.TaskImportAuthor
            };
        }

        public void Filter(SyncContent content)
        {
            // Hide folders of type 4 and visible folders owned by server users.
            foreach (var folder in content.Folders)
            {
                // Type 4 hides the folder whatever its owner is.
                if (folder.Type == 4)
                {
                    folder.Visible = false;
                }
                
                // A folder with no owner id is never hidden by this rule. A folder already hidden
                // by the type check skips the owner lookup.
                if (folder.Visible && folder.OwnerId.HasValue && _serverIds.Contains(folder.OwnerId.Value))
                {
                    folder.Visible = false;
                }
            }
        }
    }
}
