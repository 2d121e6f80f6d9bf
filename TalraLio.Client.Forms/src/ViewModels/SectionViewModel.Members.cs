using System;
using TalraLio.Client.Forms.Interfaces;

namespace TalraLio.Client.Forms.ViewModels
{
    /// <summary>
    /// The designer-only parts of ISectionViewModel on a filled-in (runtime) section: there is no
    /// drag hover and no single-instance rule here (AddFormFields always adds), and a custom control
    /// is its own form field.
    /// </summary>
    public partial class SectionViewModel
    {
        public bool FieldHoverTriggerData { get; set; }

        public bool IsHoverSuppress { get; set; }

        public bool HasExistingInstanceOfControl(IFormField field)
        {
            return false;
        }

        public bool DoesControlFieldAlreadyExistOnForm(IFormField field)
        {
            return false;
        }

        public IFormField AddCustomControl(Guid customControlId, CustomControlViewModel viewModel)
        {
            return viewModel;
        }
    }
}
