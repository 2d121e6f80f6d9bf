/*
 * Search field for picking a user: a pick sets the field's Id to the user's Id and shows the
 * user's DisplayName, and the field offers no filter key to others.
 */
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions;
using TalraLio.Client.Common.UI.UserSearch.Interfaces;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.NetCommon;

namespace TalraLio.Client.Forms.ViewModels
{
    public class SecretaryFieldViewModel : SearchableFieldViewModel, ISecretaryFormField
    {
        public SecretaryFieldViewModel(ISearchViewModel searchViewModel)
            : base(null, searchViewModel)
        {
        }

        public TaskType? TaskType { get; set; }

        public void Close()
        {
            // Passing null tells SearchUpdated listeners that nothing was chosen and hides the
            // panel.
            CloseSearchCallback(null);
        }

        public override void SearchItemSelected(Common.Infrastructure.Forms.FormFieldOptions.ClientSearchFieldOption userSearchModel)
        {
            // Throws InvalidCastException for any option that is not a UserSearchFieldOption; a
            // null option is skipped.
            var userSearchFieldOption = (UserSearchFieldOption)userSearchModel;
            if (userSearchFieldOption != null)
            {
                // Set before the text, so the profiling update raised by the CurrentValue setter
                // carries the user's Id.
                Id = userSearchFieldOption.Id;
                CurrentValue = userSearchFieldOption.DisplayName;
            }
        }

        public override string GetKeyForFilter()
        {
            return string.Empty;
        }
    }
}
