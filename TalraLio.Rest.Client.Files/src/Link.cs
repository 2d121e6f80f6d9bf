/*
 * Stored link record with path, id, name, timestamps, last updater and one owner; unlike the file
 * models it has no version, tag or upload state.
 */
using System;

namespace TalraLio.Rest.Client.Files.Models
{
    public class Link
    {
        public string Path { get; set; }
        public Guid Id { get; set; }
        public string Name { get; set; }
        public DateTimeOffset Created { get; set; }
        public DateTimeOffset Updated { get; set; }
        public ReferenceIdentifier UpdatedBy { get; set; }
        public OwnerReference Owner { get; set; }
    }

}
