/*
 * Holds one fixed GUID that identifies the default file source.
 */
using System;

namespace TalraLio.Client.API.Constants
{
    public static class FileSources
    {
        public static readonly Guid DefaultFileSourceId = new Guid("57f1b07e-b3ac-49cd-a4ff-ba85430e7097");
    }
}
