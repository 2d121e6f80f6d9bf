/*
 * Contract for loading and saving a single remembered author choice, expressed as a user search
 * field option.
 */
namespace TalraLio.Client.Forms.DataProviders.Interfaces
{
    using TalraLio.Client.Common.Infrastructure.FormFieldOptions;

    public interface IPersistedAuthorDataProvider
    {
        UserSearchFieldOption GetPersistedAuthorDetails();

        void SaveAuthorForSecretary(UserSearchFieldOption author);
    }
}
