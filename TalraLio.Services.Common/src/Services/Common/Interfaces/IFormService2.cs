/*
 * WCF contract for forms and form templates, matching IFormService in most operations but
 * declaring ServiceFault on more of them, adding a lock fault, a batch template delete and a
 * custom-control listing. Guid and System.Guid name the same type here through using System.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model;

namespace TalraLio.Services.Common.Interfaces
{
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface IFormService2
    {
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Form GetFormDefinitionById(System.Guid id);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Form GetFormDefinitionByInstance(System.Guid instance);

        [OperationContract]
        void UpdateForm(Form form);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void CreateForm(Form form);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void CreateNewFormVersion(Form form);

        [OperationContract]
        IEnumerable<Form> GetFormList();

        [OperationContract]
        IEnumerable<FormRef> GetForms(FormSearchOptions options, out int total);

        [OperationContract]
        bool IsFormTitleDuplicate(string formTitle, System.Guid formId);

        [OperationContract]
        System.Guid SaveDataValuesAndSource(ICollection<DataValue> dataValues);

        /// <summary>
        /// Returns void, unlike the bool from IFormService.DeleteForm, and declares no fault
        /// contract.
        /// </summary>
        [OperationContract]
        void DeleteForm(System.Guid formId);

        /// <summary>
        /// FormLockFault is declared besides ServiceFault, so a client can catch
        /// FaultException&lt;FormLockFault&gt; separately.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (FormLockFault))]
        [FaultContract(typeof(ServiceFault))]
        Form LockForm(System.Guid formId);

        [OperationContract]
        Form UnlockForm(System.Guid formId);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void SaveFormTemplate(FormTemplate encoreForm);

        /// <summary>
        /// Unlike IFormService, this check also receives worktypeId alongside the name and author.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        bool IsFormTemplateNameAvailable(string formName, System.Guid authorGuid /*Admin's GUID*/, Guid worktypeId);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        FormTemplate GetFormTemplate(System.Guid formTemplateId);

        /// <summary>
        /// Takes a collection of ids, so several templates are passed in one call instead of one
        /// per call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void DeleteFormTemplates(IEnumerable<System.Guid> formTemplateIds);

        [OperationContract]
        IEnumerable<FormTemplateRef> GetFormTemplateInfo(System.Guid authorGuid /*User's GUID*/, Guid worktypeId, Guid formId);

        /// <summary>
        /// Takes no parameters and declares no fault contract.
        /// </summary>
        [OperationContract]
        IEnumerable<CustomControl> GetCustomControls();
    }
}
