/*
 * Declares the WCF contract for profiling settings: document types, locations, field appearance,
 * per-user field data, sessions and their items, user mappings, title-generation fields and
 * session display fields, plus a batched session update and a separate import sequence. Sessions
 * are allowed on the binding but not required, so an implementation can't count on per-session
 * state between calls. Every operation outside the import region lets a caller's transaction flow
 * in and declares FaultException as its fault detail type. The calls of one batch or import are
 * linked only by the updateId Guid that each of them takes.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TalraLio.Core;
using TalraLio.Core.Profiling;

namespace TalraLio.WcfServices
{
	// 3acbf06769c85e41a38339909a55a999  // Do not delete
	[ServiceContract(SessionMode = SessionMode.Allowed)]
    public interface IBhProfilingService
    {
        /// <summary>
        /// TransactionFlow Allowed lets a client's ambient transaction flow into the call when the
        /// binding supports transaction flow. It does not force the client to have one.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void SetProfilingDocumentTypes(List<ProfilingDocumentType> documentTypes);

        /// <summary>
        /// The parameters are declared as interfaces, so the serializer can't infer their concrete
        /// types from the signature; the known types list the concrete shapes it may meet,
        /// including those that can appear as the object values inside updated. The call carries a
        /// delta: new types, ids to remove, and for each changed id a map from string keys to
        /// object values.
        /// </summary>
        [OperationContract]
        // The following ServiceKnownType attributes (with full paths) are needed to support net.tcp transports
        [ServiceKnownType(typeof(Dictionary<string, List<Guid>>))]
        [ServiceKnownType(typeof(IDictionary<Guid, IDictionary<string, object>>))]
        [ServiceKnownType(typeof(List<Guid>))]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void UpdateProfilingDocumentTypes(IList<ProfilingDocumentType> added, IList<Guid> removed, IDictionary<Guid, IDictionary<string, object>> updated);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<ProfilingDocumentType> GetProfilingDocumentTypes();

		/// <summary>
		/// Returns one document type by its Guid, where GetProfilingDocumentTypes returns the whole
		/// list.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		ProfilingDocumentType GetProfilingDocumentType(Guid documentTypeId);

        [OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		ProfilingInfo3 GetProfilingInformation(Guid authorGuid);

        /// <summary>
        /// Takes no user id, so the service must work out the user from the call itself rather than
        /// from a parameter.
        /// </summary>
        [OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		ProfilingInfo3 GetProfilingInformationForCurrentUser();

        [OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		void SetProfilingLocations(List<string> locations);

        [OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		List<string> GetProfilingLocations();

        /// <summary>
        /// The setter takes a locale but the getter below takes none.
        /// </summary>
        [OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		void SetProfilingFieldAppearance(List<ProfileFieldAppearance> profileFieldAppearance, int locale);

        [OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		List<ProfileFieldAppearance> GetProfilingFieldAppearance();

		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		void SetProfilingFieldDataForUser(Guid userGuid, List<ParentName> parentAndChildData);

        /// <summary>
        /// Takes no arguments, so the caller can't narrow which field data is removed.
        /// </summary>
        [OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		void DeleteProfilingFieldData();
		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		List<SessionFieldData> GetSessionFields();
		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		List<SessionFieldData> GetAllSessionFields();
		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		void UpdateSessionFields(List<SessionFieldData> sessionFieldData);
		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		List<SessionData> GetSessions();
		/// <summary>
		/// showAllSessions is a flag the caller passes along with userGuid; GetSessions takes
		/// neither argument.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		List<SessionData> GetSessionsForUser(Guid userGuid, bool showAllSessions);
		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		SessionData GetSession(string sessionId);
		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		List<SessionItemValueData> GetSessionItemValues(string sessionId);
		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		List<SessionItemValueData> GetSessionItemValuesForUser(string sessionId, Guid userGuid, bool showAllItems);
		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		List<SessionItemValueData> GetValuesForSessionAndItem(string sessionId, string itemId);
		/// <summary>
		/// Each SessionData key carries its list of SessionItemData. The dictionary travels as a
		/// list of key/value entries and is rebuilt on receipt.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		void SetSessions(Dictionary<SessionData, List<SessionItemData>> sessions);
		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		void UpdateUserMappings(List<UserMapping> userMappings);
		/// <summary>
		/// Additions and deletions arrive as two lists in one message, so with a flowed transaction
		/// both sets can run under the caller's transaction.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		void SubmitUserMappings(List<UserMapping> userMappingsToAdd, List<UserMapping> userMappingsToDelete);
		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		List<UserMapping> GetUserMappings();

		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		bool GetFilterChildMRUValuesBasedOnParent();

		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		void SetFilterChildMRUValuesBasedOnParent(bool value);

		/// <summary>
		/// Looks up only the itemIds given for that session, and answers with a string-to-string
		/// map.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		Dictionary<string, string> GetSessionItemsSentStatus(string sessionId, List<string> itemIds);

		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		List<ProfileFieldAppearance> GetTitleGenerationFields();

		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		void SetTitleGenerationFields(List<ProfileFieldAppearance> titleGenerationFields);

		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		void SetSessionDisplayFieldMappings(List<SessionDisplayFieldMapping> sessionDisplayFieldMappings);

		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		List<SessionDisplayFieldMapping> GetSessionDisplayFieldMappings();

		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		void ClearSessionDisplayFieldMappings();

		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		List<SessionDisplayField> GetSessionDisplayFields();

		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		SessionWorkerMode GetSessionWorkerMode();

		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		bool WorkTypeHasActiveTasks(Guid workTypeGuid);

		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		bool WorkTypeHasActiveEmailInboxMappings(Guid workTypeGuid);

		/// <summary>
		/// StartSessionsUpdate, UpdateSessions, CompleteSessionsUpdate and
		/// UpdateSessionFieldsWithUpdateId all take an updateId. Because sessions are only allowed
		/// and not required, that Guid, rather than a WCF session, is what lets the service relate
		/// separate messages of one batch.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		void StartSessionsUpdate(Guid updateId);
		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		void UpdateSessions(Guid updateId, Dictionary<SessionData, List<SessionItemData>> sessions);
		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		void CompleteSessionsUpdate(Guid updateId);

		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		void UpdateSessionFieldsWithUpdateId(Guid updateId, List<SessionFieldData> sessionFields);

        /// <summary>
        /// Returns an int that the contract gives no meaning to.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        int AddDocumentType(ProfilingDocumentType documentType);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        int UpdateDocumentType(ProfilingDocumentType documentType);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void DeleteDocumentType(Guid documentTypeId);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void UpdateDocumentTypes(IEnumerable<ProfilingDocumentType> documentTypes);

		#region Special session handling

		/// <summary>
		/// A one-way operation sends no reply and no fault back to the caller, so it can't return a
		/// value or declare a FaultContract. Among these operations, only GetImportStatus reports
		/// back on an updateId.
		/// </summary>
		[OperationContract(IsOneWay=true)]
		void StartImport(Guid updateId);

		/// <summary>
		/// Two-way, with a declared fault. It has no TransactionFlow attribute, so no client
		/// transaction flows into it, unlike the operations above.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(FaultException))]
		void ImportSessions(Guid updateId, Dictionary<SessionData, List<SessionItemData>> sessions);

		/// <summary>
		/// Also one-way, so a failure here reaches the caller only through GetImportStatus for the
		/// same updateId.
		/// </summary>
		[OperationContract(IsOneWay=true)]
		void CommitImport(Guid updateId);

		[OperationContract]
		[FaultContract(typeof(FaultException))]
		ImportStatus GetImportStatus(Guid updateId);

		/// <summary>
		/// Takes the same updateId as the rest of the import calls and returns nothing.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(FaultException))]
		void AcknowledgeImportComplete(Guid updateId);
		#endregion
	}
}
