/*
 * WCF contract for reading audit records in batches, with one operation per audited entity type:
 * priorities, tasks, workflows and their steps, users, departments, groups, permissions, views,
 * folders, language texts, shifts, forms and others. Every Get operation takes the same four
 * arguments: a batch size, a starting audit id, and a from/to pair of long timestamps. The same
 * paging arguments therefore apply to every entity. GetLatestTimestamp stands apart: it takes no
 * arguments and returns a byte array instead of a list.
 */
using System.Collections.Generic;
using System.ServiceModel;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model.Audit;

namespace TalraLio.Services.Common.Interfaces
{
	[ServiceContract(Namespace = "http://tempuri.org/")]
	public interface IAuditService
	{
		/// <summary>
		/// WCF serializes each IEnumerable result as an array, so a whole batch is sent in one
		/// reply message and the message grows with batchSize. With no Name set, the operation name
		/// on the wire is the method name, so renaming any of these methods changes the contract.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuditPriority> GetPriorities(int batchSize, long fromAuditId, long fromTimeStamp, long toTimeStamp);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuditTask> GetTasks(int batchSize, long fromAuditId, long fromTimeStamp, long toTimeStamp);

		/// <summary>
		/// Each operation returns its own Audit model type, so the contract exposes one data
		/// contract per entity. Auditing a new entity takes both a new type and a new operation
		/// with the same four arguments.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuditWorkflow> GetWorkflows(int batchSize, long fromAuditId, long fromTimeStamp, long toTimeStamp);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuditWorkflowStep> GetWorkflowSteps(int batchSize, long fromAuditId, long fromTimeStamp, long toTimeStamp);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuditWorkflowStepType> GetWorkflowStepTypes(int batchSize, long fromAuditId, long fromTimeStamp, long toTimeStamp);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuditWorkflowStepProperty> GetWorkflowStepProperties(int batchSize, long fromAuditId, long fromTimeStamp, long toTimeStamp);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuditWorkflowStepState> GetWorkflowStepStates(int batchSize, long fromAuditId, long fromTimeStamp, long toTimeStamp);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuditActivityClass> GetActivityClasses(int batchSize, long fromAuditId, long fromTimeStamp, long toTimeStamp);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuditDepartment> GetDepartments(int batchSize, long fromAuditId, long fromTimeStamp, long toTimeStamp);

		/// <summary>
		/// Users and their department links come from separate operations. A consumer rebuilding
		/// membership reads both streams, and the shared argument shape lets it use the same
		/// timestamp range for each.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuditUser> GetUsers(int batchSize, long fromAuditId, long fromTimeStamp, long toTimeStamp);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuditUserDepartment> GetUserDepartments(int batchSize, long fromAuditId, long fromTimeStamp, long toTimeStamp);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuditWorkType> GetWorkTypes(int batchSize, long fromAuditId, long fromTimeStamp, long toTimeStamp);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuditWorkflowStateType> GetWorkflowStateTypes(int batchSize, long fromAuditId, long fromTimeStamp, long toTimeStamp);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuditTaskAttribute> GetTaskAttributes(int batchSize, long fromAuditId, long fromTimeStamp, long toTimeStamp);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuditTaskDeadlineState> GetTaskDeadlineStates(int batchSize, long fromAuditId, long fromTimeStamp, long toTimeStamp);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuditGroup> GetGroups(int batchSize, long fromAuditId, long fromTimeStamp, long toTimeStamp);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuditGroupHierarchy> GetGroupHierarchies(int batchSize, long fromAuditId, long fromTimeStamp, long toTimeStamp);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuditPermission> GetPermissions(int batchSize, long fromAuditId, long fromTimeStamp, long toTimeStamp);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuditView> GetViews(int batchSize, long fromAuditId, long fromTimeStamp, long toTimeStamp);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuditFolder> GetFolders(int batchSize, long fromAuditId, long fromTimeStamp, long toTimeStamp);

		/// <summary>
		/// The operation name keeps the plural form of the AuditLanguagesText type it returns, and
		/// clients bind to that name.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuditLanguagesText> GetLanguagesText(int batchSize, long fromAuditId, long fromTimeStamp, long toTimeStamp);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuditShift> GetShifts(int batchSize, long fromAuditId, long fromTimeStamp, long toTimeStamp);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuditShiftHour> GetShiftHours(int batchSize, long fromAuditId, long fromTimeStamp, long toTimeStamp);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<AuditForm> GetForms(int batchSize, long fromAuditId, long fromTimeStamp, long toTimeStamp);

		/// <summary>
		/// Its byte array result is not one of the long timestamps the Get operations accept. Any
		/// conversion between the two is left to the caller.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		byte[] GetLatestTimestamp();
	}
}
