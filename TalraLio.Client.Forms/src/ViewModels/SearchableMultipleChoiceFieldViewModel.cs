/*
 * Multiple-choice field that adds four settings: ExpandItemsOnTextInput, FilterItemsBySearchTerm,
 * AutoCompleteOnSearch and SearchFilterCondition. Each setter stores the value and raises a change
 * notification only when the value differs. Nothing in this class reads the settings back, so
 * their effect rests entirely on whatever binds to them. Options, selection and validation come
 * unchanged from MultipleChoiceFieldViewModel<T>.
 */
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Forms.Interfaces;

namespace TalraLio.Client.Forms.ViewModels
{
    public class SearchableMultipleChoiceFieldViewModel<T> : MultipleChoiceFieldViewModel<T>, ISearchableMultipleChoiceFormField
            where T : FormFieldOption
    {
        private bool _expandItemsOnTextInput;
        private bool _filterItemsBySearchTerm;
        private bool _autoCompleteOnSearch;
        private SearchFilterCondition _searchFilterCondition;

        /// <summary>
        /// Passes the provider straight through; with a null provider the item list stays empty, as
        /// in the base constructor.
        /// </summary>
        public SearchableMultipleChoiceFieldViewModel(IDataProvider dataProvider)
            : base(dataProvider)
        { }

        public bool ExpandItemsOnTextInput
        {
            get
            {
                return _expandItemsOnTextInput;
            }
            set
            {
                // Equal values are skipped, so a binding writing back the same setting raises no
                // notification.
                if (_expandItemsOnTextInput != value)
                {
                    _expandItemsOnTextInput = value;
                    OnPropertyChanged(() => ExpandItemsOnTextInput);
                }
            }
        }

        public bool FilterItemsBySearchTerm
        {
            get
            {
                return _filterItemsBySearchTerm;
            }
            set
            {
                // Same guard as the other settings: notify only on an actual change.
                if (_filterItemsBySearchTerm != value)
                {
                    _filterItemsBySearchTerm = value;
                    OnPropertyChanged(() => FilterItemsBySearchTerm);
                }
            }
        }

        public bool AutoCompleteOnSearch
        {
            get
            {
                return _autoCompleteOnSearch;
            }
            set
            {
                if (_autoCompleteOnSearch != value)
                {
                    _autoCompleteOnSearch = value;
                    OnPropertyChanged(() => AutoCompleteOnSearch);
                }
            }
        }

        public SearchFilterCondition SearchFilterCondition
        {
            get
            {
                return _searchFilterCondition;
            }
            set
            {
                // Compared by value, so reassigning the current condition raises nothing.
                if (_searchFilterCondition != value)
                {
                    _searchFilterCondition = value;
                    OnPropertyChanged(() => SearchFilterCondition);
                }
            }
        }
    }
}
