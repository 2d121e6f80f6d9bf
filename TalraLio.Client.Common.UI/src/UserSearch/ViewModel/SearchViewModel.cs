/*
 * Search view model over the plain SearchCondition, using every base behaviour unchanged.
 */
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Core;

namespace TalraLio.Client.Common.UI.UserSearch.ViewModel
{
    public class SearchViewModel : SearchViewModelBase<SearchCondition>
    {
        public SearchViewModel(ISearchDataProvider<SearchCondition> provider) : base(provider){}
    }
}
