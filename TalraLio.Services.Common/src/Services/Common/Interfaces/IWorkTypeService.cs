/*
 * Declares the work type contract. It lists work types, recent and favourite ones with paging,
 * manages favourites and email inbox mappings, reads keywords by department and task type, and
 * suggests work types for a task. The TaskType and WorkTypeUsage aliases pick the NetCommon types.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TalraLio.NetCommon;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model;
using TalraLio.Services.Common.Model.Search;

using TaskType = TalraLio.NetCommon.TaskType;
using WorkTypeUsage = TalraLio.NetCommon.WorkTypeUsage;

namespace TalraLio.Services.Common.Interfaces
{
	[ServiceContract(Namespace = Namespaces.Default)]
	public interface IWorkTypeService
	{
        /// <summary>
        /// The three GetWorkTypes overloads share a C# name, so each one gets its own WCF operation
        /// name. This one is published as GetWorkTypesNoParams and takes a user id.
        /// </summary>
        [OperationContract(Name = "GetWorkTypesNoParams")]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<WorkType> GetWorkTypes(Guid userId);

        [OperationContract(Name = "GetWorkTypesCurrentUser")]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<WorkType> GetWorkTypes();

        [OperationContract(Name = "GetWorkTypesByWorkTypeSearchParams")]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<WorkType> GetWorkTypes(WorkTypeSearchParams searchParameters, out int totalCount);

        /// <summary>
        /// page and pageSize choose the slice, and totalCount comes back as an out parameter in the
        /// same reply. markFavourites is passed through as a flag.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<WorkType> GetRecentWorkTypes(Guid authorId, WorkTypeUsage workTypeUsage, int page, int pageSize, bool markFavourites, out int totalCount);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<WorkType> GetFavouriteWorkTypes(Guid authorId, WorkTypeUsage usage, int page, int pageSize, out int totalCount);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void AddWorkTypeToFavourites(Guid authorId, Guid workTypeId);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void RemoveWorkTypeFromFavourites(Guid authorId, Guid workTypeId);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        EmailInboxMapping CreateEmailInboxMapping(EmailInboxMapping emailInboxMapping);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<EmailInboxMapping> GetEmailInboxMappings();

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void UpdateEmailInboxMapping(EmailInboxMapping emailInboxMapping);

        /// <summary>
        /// Email inbox mappings are removed by an int id, unlike the Guid ids used elsewhere in
        /// this contract.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void RemoveEmailInboxMapping(int id);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<KeywordsForWorkType> GetKeywordsForDepartmentAndTaskType(Guid departmentId, TaskType taskType);

        /// <summary>
        /// Takes the same paging, usage and favourites arguments as GetRecentWorkTypes, plus a task
        /// id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<WorkType> GetSuggestedWorkTypes(Guid taskId, Guid authorId, WorkTypeUsage usage, int page, int pageSize, bool markFavourites, out int totalCount);
    }
}
