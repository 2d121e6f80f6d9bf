/*
 * Session-based contract for directory synchronisation: scheduling and running syncs, submitting
 * user and group actions with an optional job id, reading and clearing jobs, confirming pending
 * deletions, and managing group mappings.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

using TalraLio.Core.ActiveDirectory;

namespace TalraLio.WcfServices
{
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IBhAdService
    {
        [OperationContract]
        bool IsTimeToSynchronise();

        [OperationContract]
        void RunSynchronisationNow();

        [OperationContract]
        void SetSynchronisationSchedule(AdSchedule schedule);

        [OperationContract]
        AdSchedule GetSynchronisationSchedule();

        [OperationContract]
        IList<TalraLioUser> GetTalraLioUsers();

        [OperationContract]
        Guid SubmitUserActions(IList<UserAction> userActions, Guid? jobId);

        [OperationContract]
        IList<AdJobData> GetJobs();

        [OperationContract]
        IList<AdActionData> GetActions(Guid jobGuid);

        [OperationContract]
        void ClearJobs(IList<Guid> jobs);

        /// <summary>
        /// The default of true applies only to callers compiled against this interface; it is not
        /// carried in the WCF message.
        /// </summary>
        [OperationContract]
        IList<PendingDeletion> GetDeletionsAwaitingConfirmation(bool adUsers = true);

        [OperationContract]
        void ConfirmDeletion(IList<Guid> userGuids);

        [OperationContract]
        DateTime GetDateTimeOfLastSync();

        [OperationContract]
        DateTime GetDateTimeOfLastScheduledSync();

        [OperationContract]
        void ReportException(String errorMessage);

        [OperationContract]
        void AddSystemAdmin(String userName, Int32 locale);

        [OperationContract]
        Guid SubmitAdGroupActions(IList<ADGroupAction> adGroupActions, Guid? jobId);

        /// <summary>
        /// The only operation in this contract with a fault contract and transaction flow, so a
        /// caller's transaction may flow into the group update.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void UpdateAdGroup(ADGroup group);

        [OperationContract]
        IList<ADGroup> GetAdGroups();

        [OperationContract]
        IList<ADGroup> GetAdGroupsByMappedId(Guid mappedId);

        [OperationContract]
        IList<ADGroup> GetUnmappedAdGroups();

        [OperationContract]
        void RemoveAdGroupMapping(Guid groupId);
    }
}
