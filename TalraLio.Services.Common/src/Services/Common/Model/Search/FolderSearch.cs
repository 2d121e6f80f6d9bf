/*
 * Search row for a folder, keyed by the owning user's id and an integer type.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search
{
    [DataContract]
    public class FolderSearch
    {
        public Guid UserId { get; set; }

        public int Type { get; set; }
    }
}
