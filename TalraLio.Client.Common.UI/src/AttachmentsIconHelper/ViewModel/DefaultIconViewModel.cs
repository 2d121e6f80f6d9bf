/*
 * Holds the extension text for the placeholder icon view and raises a change notification on every
 * set, even when the value is unchanged.
 */
using Microsoft.Practices.Prism.Mvvm;

namespace TalraLio.Client.Common.UI.AttachmentsIconHelper.ViewModel
{
    public class DefaultIconViewModel : BindableBase
    {
        private string _extension;
        
        public string Extension
        {
            get { return _extension; }
            set
            {
                _extension = value;
                OnPropertyChanged(() => Extension);
            }
        }
    }
}
