/*
 * Contract for managing one runtime form. It covers creating an instance directly or
 * asynchronously with cancellation, reading and updating field values, validation, change tracking
 * and focus. OnFormCreated lets callers handle the created view model.
 */
using System.Collections.Generic;

using TalraLio.Client.Common.Infrastructure.Threading;
using TalraLio.Client.Forms.Validation;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface IFormController
    {
        System.EventHandler<IFormViewModel> OnFormCreated { get; set; }

        bool PendingChanges { get; }
        bool Modified { get; }

        IFormViewModel CreateFormInstance(System.Guid formInstanceId);

        /// <summary>
        /// By default no attribute values are preset, the form is editable, and the Guid is not
        /// treated as an instance Guid.
        /// </summary>
        System.Threading.Tasks.Task CreateFormAsync(System.Guid formInstanceId, ICancellationToken token, IDictionary<string, string> customAttributesValues = null,
            bool isReadOnly = false, bool getByInstance = false);

        IDictionary<string, string> GetFormData();

        string GetValueForFormField(System.Guid fieldId);

        bool ValidateCurrentForm(IValidationContext validationContext);

        void AcceptPendingChanges();
        void UpdateFormFields(IDictionary<string, string> customAttributesValues = null, bool isReadOnly = false);

        void LoadFieldData();

        void SetFocus();

        void SetSearchFormFieldsToDefault();

        bool IsTemplateCreatedForCurrentFormInstance(API.Model.FormTemplate formTemplate);
    }
}
