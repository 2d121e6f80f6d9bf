/*
 * Contract for the designer-side controller. It opens a form, transforms one, or imports a new
 * version into a designer view model, each time with the available custom controls. It then reads
 * data, updates fields, and sends the result through a supplied converter.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Forms.ViewModels;
using TalraLio.Client.Forms.ViewModels.DesignerViewModel;
using System;
using System.Collections.Generic;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface IFormDesignerController
    {
        Action<IFormDesignerViewModel> OnFormCreated { get; set; }

        IFormDesignerViewModel OpenDesignerForm(Form form, ICollection<CustomControl> customControls);

        IFormDesignerViewModel CreateTransformedDesignerForm(Form formData, ICollection<CustomControl> customControls);

        IFormDesignerViewModel CreateForImportNewVersion(Guid orginalFormId, Form newVersion, ICollection<CustomControl> customControls);

        bool Modified { get; }
        
        IDictionary<string, string> GetFormData();

        /// <summary>
        /// Only the custom controls are required; the attribute values, read-only flag and form
        /// data default to null, false and null.
        /// </summary>
        void UpdateFormFields(ICollection<CustomControl> customControls, Dictionary<string, string> customAttributesValues = null, bool isReadOnly = false, Form formData = null);

        void LoadFieldData();

        void Reset();

        void SetFocus();
        void SetSearchFormFieldsToDefault();

        /// <summary>
        /// Both send methods take a converter from FormDesignerViewModel to Form, so the caller
        /// decides how the view model becomes an API Form.
        /// </summary>
        void SendForm(IFormDesignerViewModel formViewModel, IViewModelConverter<FormDesignerViewModel, Form> formViewModelConverter);
        void SendNewVersionForm(IFormDesignerViewModel formViewModel, IViewModelConverter<FormDesignerViewModel, Form> formViewModelConverter);
        bool CheckFormName(Guid formId, string title);
    }
}
