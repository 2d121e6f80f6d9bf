/*
 * Contract for a user-search component that is initialised explicitly.
 */
namespace TalraLio.Client.Common.UI.UserSearch.Interfaces
{
    public interface IUserSearch
    {
        void Initialise();
    }
}
