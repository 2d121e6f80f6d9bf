using TalraLio.Client.API.Model;

namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    /// <summary>
    /// The signed-in user and what the user may create or search.
    /// </summary>
    public interface ICurrentUserManager
    {
        User CurrentUser { get; }

        void InvalidateCurrentUser();

        bool UserCanCreateVoiceTasks { get; }

        bool UserCanCreateAmbientSession { get; }

        bool UserCanCreateNowTasks { get; }

        bool UserCanSearchForAuthors { get; }
    }
}
