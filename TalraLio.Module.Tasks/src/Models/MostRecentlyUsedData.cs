/*
 * Holds the user last recorded as requested-by.
 */
namespace TalraLio.Module.Tasks.Models
{
    using Client.API.Model;

    internal class MostRecentlyUsedData
    {
        public User RequestedBy { get; set; }
    }
}
