using System.Threading.Tasks;

namespace TalraLio.Client.API.Model
{
    /// <summary>
    /// Used to return folders and tasks using GetFolderObject web method
    /// </summary>
    public class FolderObject
    {
        /// <summary>
        /// folder object
        /// </summary>
        public Folder Folder { get; set; }
        /// <summary>
        /// Task object
        /// </summary>
        public Task Task { get; set; }
    }
}
