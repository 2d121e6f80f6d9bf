/*
 * Declares the WCF contract for reading tasks and folders: a folder's tasks as a DataTable, tasks
 * and folders together as a DataSet, the folders a user can see, approvable dictations, paged and
 * sorted task lists, task states and a folder access check. Most operations declare BhErrorCode as
 * their typed fault detail; the approval and access-check operations declare FaultException
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using TalraLio.Core;
using TalraLio.Core.DataContracts.Approvals;
using TalraLio.Core.Data;

namespace TalraLio.WcfServices
{
	// 752aefdf38c0ac7fb7d816a5b418bde4  // Do not delete
	[ServiceContract]
    public interface IBhQueryTasksService
	{
		/// <summary>
		/// A DataTable travels as XML along with its schema, so its column layout is part of what
		/// the client receives.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(BhErrorCode))]
		DataTable GetTasksForFolder(IdentityToken identityToken, Guid folderGuid, DictationSource sourceFilter);
		[OperationContract]
		[FaultContract(typeof(BhErrorCode))]
		DataSet GetCombinedTasksAndFolders(IdentityToken token, RequiredData requiredData, Guid folderGuid);

		[OperationContract]
		[FaultContract(typeof(BhErrorCode))]
		List<TalraLio.Core.WCF.DataTypes.Folder> GetFoldersUserCanSee(Guid userGuid, int locale, bool includeLocal);

		[OperationContract]
		[FaultContract(typeof(FaultException))]
		List<Approval> GetApprovableDictationsForUser(Guid userGuid, int numberOfTasks);
		/// <summary>
		/// A page is described by a starting task and a limit under the chosen sort field and
		/// direction; the locale is passed alongside.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(BhErrorCode))]
		List<TalraLio.Core.Data.Task> GetTaskListForFolderFromPosition(Guid userGuid, Guid folderGuid, TalraLio.Core.Data.Task fromTask, int limit,
					  TalraLio.Core.Comparers.TaskComparers.TaskField sortField,
					  TalraLio.Core.Comparers.SortDirection sortDirection, int locale);
		[OperationContract]
		[FaultContract(typeof(BhErrorCode))]
		Dictionary<Guid, Guid> GetTaskStates(Guid userGuid, int source);

		[OperationContract]
		[FaultContract(typeof(FaultException))]
		bool CanUserAccessFolder(Guid folderGuid, Guid userGuid);
	}
}
