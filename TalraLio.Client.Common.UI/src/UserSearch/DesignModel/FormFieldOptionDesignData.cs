/*
 * Fixed sample data: four FormFieldOption entries built once in the constructor and exposed
 * through Users, with HasRecords reporting whether the list holds any entries.
 */
using System.Collections.ObjectModel;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;

namespace TalraLio.Client.Common.UI.UserSearch.DesignModel
{
    public class FormFieldOptionDesignData
    {
        private ObservableCollection<FormFieldOption> _formFieldModel;

        public FormFieldOptionDesignData()
        {
            // Each option's DisplayName and Value are identical strings.
            _formFieldModel = new ObservableCollection<FormFieldOption>
                {
                    new FormFieldOption()
                        {
                            DisplayName = "Oakfield Trading",
                            Value = "Oakfield Trading"
                        },
                    new FormFieldOption()
                        {
                            DisplayName = "Samford-Whitley",
                            Value = "Samford-Whitley"                            
                        },
                    new FormFieldOption()
                        {
                            DisplayName = "QRT -- Commercial",
                            Value = "QRT -- Commercial"                            
                        },
                    new FormFieldOption()
                    {
                        DisplayName = "QRT -- Legal",
                        Value = "QRT -- Legal"
                    },
                };
        }

        public ObservableCollection<FormFieldOption> Users
        {
            get { return _formFieldModel; }
        }

        public bool HasRecords
        {
            // True for every instance as built, since the list starts with four entries; it turns
            // false only if a caller empties the collection through Users.
            get { return _formFieldModel != null && _formFieldModel.Count > 0; }
        }
    }
}
