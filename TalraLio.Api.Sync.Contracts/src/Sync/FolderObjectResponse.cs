/*
 * Links an object to the output folder it sits in, with a Deleted flag. All three values are set
 * once through the constructor and are read-only afterwards, so a change needs a new instance.
 */
using System;
using MessagePack;

namespace TalraLio.Api.Sync.Contracts.Sync
{
    /// <summary>An object placed in an output folder. Keys: 0 ObjectGuid, 1 OutputFolder, 2 Deleted.</summary>
    [MessagePackFormatter(typeof(FolderObjectResponseFormatter))]
    public class FolderObjectResponse
    {
        public FolderObjectResponse(Guid objectGuid, Guid outputFolder, bool deleted)
        {
            ObjectGuid = objectGuid;
            OutputFolder = outputFolder;
            Deleted = deleted;
        }

        public Guid ObjectGuid { get; }
        public Guid OutputFolder { get; }
        public bool Deleted { get; }
    }
}
