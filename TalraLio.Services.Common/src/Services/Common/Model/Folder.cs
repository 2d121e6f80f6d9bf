/*
 * A plain class without data-contract attributes, holding a folder's id, type, name, count, user
 * flag and optional owner.
 */
using System;

namespace TalraLio.Services.Common.Model
{
    public class Folder
    {
        public Guid Id { get; set; }

        public int Type { get; set; }

        public string Name { get; set; }

        public bool IsFolderUser { get; set; }

        public short Count { get; set; }

        public Guid? OwnerId { get; set; }
    }
}
