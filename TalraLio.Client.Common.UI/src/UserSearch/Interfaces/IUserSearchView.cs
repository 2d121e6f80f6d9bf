namespace TalraLio.Client.Common.UI.UserSearch.Interfaces
{
    /// <summary>
    /// The user search view (UserSearchView) as UserSearch registers it in the container.
    /// </summary>
    public interface IUserSearchView
    {
        /// <summary>
        /// The search view model the view is bound to (its DataContext).
        /// </summary>
        ISearchViewModel SearchViewModel { get; }
    }
}
