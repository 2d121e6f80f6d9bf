/*
 * WCF contract for managing form definitions and form templates: fetching, creating, versioning,
 * locking, deleting and name checks, plus saving data values. Only GetFormTemplate and
 * DeleteFormTemplate declare ServiceFault; the rest declare no typed fault.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TalraLio.Services.Common.Model;

namespace TalraLio.Services.Common.Interfaces
{
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface IFormService
    {
        [OperationContract]
        Form GetFormDefinitionById(Guid id);

        /// <summary>
        /// Looks a definition up from an instance Guid, not from the definition's own id as
        /// GetFormDefinitionById does.
        /// </summary>
        [OperationContract]
        Form GetFormDefinitionByInstance(Guid instance);

        [OperationContract]
        void UpdateForm(Form form);

        [OperationContract]
        void CreateForm(Form form);

        [OperationContract]
        void CreateNewFormVersion(Form form);

        [OperationContract]
        IEnumerable<Form> GetFormList();

        /// <summary>
        /// total is an out parameter sent back in the same reply as the FormRef list.
        /// </summary>
        [OperationContract]
        IEnumerable<FormRef> GetForms(FormSearchOptions options, out int total);

        [OperationContract]
        bool IsFormTitleDuplicate(string formTitle, Guid formId);

        [OperationContract]
        Guid SaveDataValuesAndSource(ICollection<DataValue> dataValues);

        /// <summary>
        /// Returns bool, so a delete outcome reaches the caller as a value rather than as a
        /// declared fault.
        /// </summary>
        [OperationContract]
        bool DeleteForm(Guid formId);

        [OperationContract]
        Form LockForm(Guid formId);

        [OperationContract]
        Form UnlockForm(Guid formId);

        [OperationContract]
        void SaveFormTemplate(FormTemplate encoreForm);

        [OperationContract]
        bool IsFormTemplateNameAvailable(string formName, Guid authorGuid /*Admin's GUID*/);

        [OperationContract]
        [FaultContract(typeof(Faults.ServiceFault))]
        FormTemplate GetFormTemplate(Guid formTemplateId);

        [OperationContract]
        [FaultContract(typeof(Faults.ServiceFault))]
        void DeleteFormTemplate(Guid formTemplateId);

        [OperationContract]
        IEnumerable<FormTemplateRef> GetFormTemplateInfo(Guid authorGuid /*User's GUID*/, Guid worktypeId, Guid formId);
    }
}
