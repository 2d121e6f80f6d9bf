/*
 * Holds the options for a page-count field. When the instruction flag is turned off, any default
 * value that is not purely numeric is cleared, so that only an all-digit default can remain.
 */
using Microsoft.Practices.Prism.PubSubEvents;
using System.Linq;

namespace TalraLio.Client.Forms.ViewModels.DesignerTemplatesViewModel
{
    public class AttachmentPageCountField : SingleValueItemControlsFieldOptions
    {
        private bool _isInstructionValueChecked;

        public AttachmentPageCountField(IEventAggregator eventAggregator) : base(eventAggregator)
        {
        }


        public override bool IsInstructionValueChecked
        {
            get
            {
                return _isInstructionValueChecked;
            }
            set
            {
                // The clearing runs only when the flag is being set to false. Turning the flag on
                // leaves the default untouched.
                if (!value && !IsAllDigits(DefaultValue))
                {
                    DefaultValue = string.Empty;
                }

                _isInstructionValueChecked = value;
                OnPropertyChanged(() => IsInstructionValueChecked);

            }
        }

        private static bool IsAllDigits(string s)
        {
            // A null or empty string counts as not all digits. char.IsNumber accepts any Unicode
            // numeric character, not only 0-9.
            return !string.IsNullOrEmpty(s) && s.All(char.IsNumber);
        }
    }
}
