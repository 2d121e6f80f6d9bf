/*
 * Switches that control how a searchable choice field reacts to typed text, plus the condition
 * used when it filters.
 */
using TalraLio.Client.Forms.Helpers;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface ISearchableMultipleChoiceFormField
    {
        bool ExpandItemsOnTextInput { get; set; }
        bool FilterItemsBySearchTerm { get; set; }
        bool AutoCompleteOnSearch { get; set; }
        SearchFilterCondition SearchFilterCondition { get; set; }
    }
}
