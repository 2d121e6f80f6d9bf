/*
 * Treats two Folder objects as equal when their Id values match, even if they are different
 * instances.
 */
using System.Collections.Generic;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.Module.SystemTray.Helpers
{
    internal class FolderComparer : IEqualityComparer<Folder>
    {
        public bool Equals(Folder x, Folder y)
        {
            return x.Id == y.Id;
        }

        public int GetHashCode(Folder obj)
        {
            return obj.GetHashCode();
        }
    }
}
