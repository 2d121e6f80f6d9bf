/*
 * Boolean form field view model that keeps the data handling of SingleItemFieldViewModel and
 * reports no validation error for any property.
 */
using TalraLio.Client.Common.Infrastructure.Forms;

namespace TalraLio.Client.Forms.ViewModels
{
    public class CheckBoxFieldViewModel : SingleItemFieldViewModel<bool>
    {
        public CheckBoxFieldViewModel(IDataProvider dataProvider) 
            : base(dataProvider)
        {
        }

        public override string Validate(string propertyName)
        {
            return string.Empty;
        }
    }
}
