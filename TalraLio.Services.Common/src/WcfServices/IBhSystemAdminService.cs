/*
 * Declares the WCF service contract for system administration, layered on
 * ITokenSystemAdminService. Its groups of operations cover mail alerts, priorities and their
 * mappings, escalation warnings, companies and editor fonts, licences, mobile users, speaker
 * profiles and transcription, Dict8 and outsourcing profiles, profiling data, wave formats,
 * service attributes, feature users, password expiry and protected settings. Operations are
 * independent request/reply calls: the contract holds no shared state and sets no order between
 * them. Every operation outside the Dict8 and outsourcing groups carries TransactionFlow Allowed,
 * so it joins a transaction a client flows over a transaction-enabled binding and also runs
 * without one.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TalraLio.Services.Common.Model;
using TalraLio.Core;
using TalraLio.NetCommon;

namespace TalraLio.WcfServices
{
    /// <summary>
    /// Only methods marked OperationContract become service operations, and every member here is
    /// marked, so a new member needs the attribute or clients never see it. Parameters travel as
    /// elements named after the parameter, so renaming one breaks clients built from the earlier
    /// contract.
    /// </summary>
    [ServiceContract]
    public interface IBhSystemAdminService : ITokenSystemAdminService
    {
        /// <summary>
        /// The server name goes both ways as a plain string; the contract puts no format or length
        /// rule on it.
        /// </summary>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        string GetSmtpServer();

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void SetSmtpServer(string serverName);

        /// <summary>
        /// DataContractSerializer writes a TimeSpan as an xs:duration, so a 90-minute interval
        /// travels as PT1H30M; a client on another stack must send that form.
        /// </summary>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        TimeSpan GetFailedReturnTextToAuthorEmailInterval();

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void SetFailedReturnTextToAuthorEmailInterval(TimeSpan interval);

        /// <summary>
        /// List&lt;string&gt; goes over the wire as a plain collection, so a proxy generated with
        /// default settings may show string[] instead of a list.
        /// </summary>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<string> GetRecipients();

        /// <summary>
        /// Add and Delete take a whole list, so one call carries several addresses.
        /// </summary>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void AddRecipients(List<string> recipientList);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void DeleteRecipients(List<string> recipientList);

        /// <summary>
        /// The Ad recipient operations have the same signatures as the plain recipient operations
        /// above; a change to one set's types affects clients of each set separately.
        /// </summary>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<string> GetAdRecipients();

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void AddAdRecipients(List<string> recipientList);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void DeleteAdRecipients(List<string> recipientList);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        string GetAlertSender();

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void SetAlertSender(string senderName);

        /// <summary>
        /// The flag is read by ShouldSendOnFailure and written by SendOnFailure, both as a plain
        /// bool.
        /// </summary>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        bool ShouldSendOnFailure();

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void SendOnFailure(bool send);

        /// <summary>
        /// Takes thirteen parameters. iconGuid and escalateToGuid are strings rather than Guid, so
        /// malformed text passes deserialization and reaches the implementation.
        /// alertIfNotCompletedWithin and alertIfNotCompletedBy are value types, so every call
        /// carries a value for both and neither can be sent as null.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void CreatePriority(string name, string description, bool setAsDefault,string iconGuid,
                            int textColour, int alertBehaviour, TimeSpan alertIfNotCompletedWithin,
                            DateTime alertIfNotCompletedBy, string escalateToGuid,bool includeWeekends,int escalateWarningMinutes,
                            bool warnEscalationOccurred, bool setAsDefaultDueBy);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void DeletePriority(string priorityGuid);

        /// <summary>
        /// locale is a plain int, so serialization rejects no value; matching strings are passed
        /// through as given.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<PriorityData> GetPriorities(string matchingName, string matchingDescription, int locale);

        /// <summary>
        /// Takes CreatePriority's thirteen parameters plus priorityGuid first and locale inserted
        /// just before setAsDefaultDueBy, fifteen in all, so a call copied from CreatePriority must
        /// shift its last argument.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void EditPriority(string priorityGuid, string name, string description, bool setAsDefault,string iconGuid, int textColour, int alertBehaviour,
                          TimeSpan alertIfNotCompletedWithin, DateTime alertIfNotCompletedBy, string escalateToGuid, bool includeWeekends, int escalateWarningMinutes,
                          bool warnEscalationOccurred, int locale, bool setAsDefaultDueBy);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        PriorityData GetPriorityInformation(string priorityGuid, int locale);

        /// <summary>
        /// The order integer travels with the same two default flags that CreatePriority and
        /// EditPriority take.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void UpdateSortPriority(string priorityGuid, int order, bool setAsDefault, bool setAsDefaultDueBy);

        /// <summary>
        /// Add and Remove share one signature: an int source type, the source priority as text and
        /// the target priority id as a string.
        /// </summary>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void AddPriorityMappings(int sourceType, string sourcePriority, string mappedPriorityGuid);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void RemovePriorityMappings(int sourceType, string sourcePriority, string mappedPriorityGuid);

        /// <summary>
        /// Takes no filter, so the reply carries every mapping the service returns in one list.
        /// </summary>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<PriorityMapping> GetPriorityMappings();

        /// <summary>
        /// Takes a typed Guid and the TalraLioEscalationType enum. Enum values sent by the client
        /// must exist in the service's enum, or serialization fails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void UpdateEscalateWarning(Guid escalateGuid, TalraLioEscalationType escalateType, int warningPeriodMinutes, bool notifyEscalationOccurred);

        /// <summary>
        /// The id is a typed Guid, so text that is not a valid Guid fails while the request is
        /// deserialized, before the operation runs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void DeleteEscalateWarning(Guid escalateGuid);       

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<CompanyData> GetCompanies();

        /// <summary>
        /// companyId is Guid?, so a client may send null; fontSize is decimal, so a value such as
        /// 10.5 travels exactly rather than as a binary fraction.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void SaveFontSettingsForCompany(Guid? companyId, string fontFamily, decimal fontSize);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        CompanyEditorSettings GetCompanyEditorSettings(Guid? companyId);

        /// <summary>
        /// Returns void with eight out parameters; the request carries none of them and the reply
        /// carries all eight. expiryDate arrives as a string, not a DateTime, so any parsing is
        /// left to the caller.
        /// </summary>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void GetLicenceDetails(out string companyName, out bool licenceExpires, out string expiryDate, out Int32 lifespanGrace, out Int32 numberOfUsers, out Int32 numberOfGraceUsers, out bool emailGatewayLicensed, out int numberOfMobileDeviceUsers);

        /// <summary>
        /// The reply carries just two out counts, named like two of GetLicenceDetails' eight.
        /// </summary>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void GetNumberOfLicensedUsers(out Int32 numberOfUsers, out Int32 numberOfMobileDeviceUsers);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<string> GetMobileDeviceUsers();

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void ConfigureMobileUser(string userName, bool mobileEnabled);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<string> GetBaseSpeakerModels(string speakerModel);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<string> GetBaseTopicModels(string topicModel);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        SpeakerProfileData GetSpeakerProfile(Guid profileGuid);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<SpeakerProfileData> GetSpeakerProfiles(string matchingName, string matchingDescription);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        SpeakerProfileData GetUserSpeakerProfile(Guid userGuid);

        /// <summary>
        /// AddSpeakerProfile below takes the same parameters except the leading profileGuid.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void EditSpeakerProfile(Guid profileGuid, string profileName, string profileDesc, string speakerModel, string topicModel, string language, string model, Guid[] userGuids);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void AddSpeakerProfile(string profileName, string profileDesc, string speakerModel, string topicModel, string language, string model, Guid[] userGuids);

        /// <summary>
        /// Takes Guid[] while DeleteDict8Profiles takes List&lt;Guid&gt;; DataContractSerializer
        /// treats both as the same collection shape on the wire.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void DeleteSpeakerProfiles(Guid[] profileGuids);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        TranscriptionSettings GetTranscriptionSettings();

        /// <summary>
        /// The text command group settings are read and written as a whole list by this operation
        /// and SetSpeechRecognitionTextCommandGroupSettings.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<TextCommandGroupSetting> GetSpeechRecognitionTextCommandGroupSettings();

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<SpeakerProfileLanguage> GetSpeakerProfileLanguages(string searchName, string searchCode);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void SetSpeechRecognitionTextCommandGroupSettings(List<TextCommandGroupSetting> textCommandGroupSettings);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void SetTranscriptionSettings(TranscriptionSettings transcriptionSettings);

        /// <summary>
        /// The feature is the AdditionalFeature enum here, whereas GetUsersForFeature and its
        /// neighbours take an int, which passes any number through.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<SpeechRecognitionUserInfo> GetSpeechRecognitionUsersForFeature(AdditionalFeature additionalFeature);

        /// <summary>
        /// This and each Dict8 and outsourcing operation below carry no TransactionFlow attribute,
        /// so the default NotAllowed applies and none of them takes part in a transaction the
        /// client flows. departmentId is int?, so null may be sent.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        void AddDict8Profile(string profileName, string profileDesc, int? departmentId, Guid[] userGuids);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        void EditDict8Profile(Guid profileGuid, string profileName, string profileDesc, int? departmentId, Guid[] userGuids);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        void DeleteDict8Profiles(List<Guid> profileGuids);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        List<Dict8ProfileData> GetDict8Profiles(string matchingName, string matchingDescription);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        Dict8ProfileData GetDict8Profile(Guid profileGuid);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        IdentityToken GetDict8UserCredentials(Guid userGuid);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        Dict8ProfileData GetDict8ProfileDataForUser(Guid userGuid);

        /// <summary>
        /// The outsourcing operations repeat the Dict8 signatures one for one, with
        /// OutsourcingProfileData in place of Dict8ProfileData.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (FaultException))]
        void AddOutsourcingProfile(string profileName, string profileDesc, int? departmentId, Guid[] userGuids);

        [OperationContract]
        [FaultContract(typeof (FaultException))]
        void EditOutsourcingProfile(Guid profileGuid, string profileName, string profileDesc, int? departmentId, Guid[] userGuids);

        [OperationContract]
        [FaultContract(typeof (FaultException))]
        void DeleteOutsourcingProfiles(List<Guid> profileGuids);

        [OperationContract]
        [FaultContract(typeof (FaultException))]
        List<OutsourcingProfileData> GetOutsourcingProfiles(string matchingName, string matchingDescription);

        [OperationContract]
        [FaultContract(typeof (FaultException))]
        OutsourcingProfileData GetOutsourcingProfile(Guid profileGuid);

        [OperationContract]
        [FaultContract(typeof (FaultException))]
        IdentityToken GetOutsourcingUserCredentials(Guid userGuid);

        [OperationContract]
        [FaultContract(typeof (FaultException))]
        OutsourcingProfileData GetOutsourcingProfileDataForUser(Guid userGuid);

        /// <summary>
        /// Document types are sent and returned as whole lists.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void SetProfilingDocumentTypes(List<ProfilingDocumentType> documentTypes);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<ProfilingDocumentType> GetProfilingDocumentTypes();

        /// <summary>
        /// The Core prefix is resolved by C# namespace lookup outward from TalraLio.WcfServices.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        Core.Profiling.ProfilingInfo GetProfilingInformation(Guid authorGuid);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void SetProfilingLocations(List<string> locations);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<string> GetProfilingLocations();

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void SetProfilingFieldAppearance(List<ProfileFieldAppearance> profileFieldAppearance);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<ProfileFieldAppearance> GetProfilingFieldAppearance();

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void SetProfilingFieldDataForUser(Guid userGuid, List<Core.Profiling.ParentName> parentAndChildData);

        /// <summary>
        /// Takes no arguments, so one call covers whatever profiling field data the implementation
        /// holds rather than one user's.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void DeleteProfilingFieldData();

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<BhWaveFormat> GetTalraLioWaveFormats();

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<EnvironmentWaveFormat> GetEnvironmentWaveFormatSettings();

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void UpdateEnvironmentWaveFormatSettings(List<EnvironmentWaveFormat> waveFormatSettings);

        /// <summary>
        /// The setter takes one string value while GetServiceAttribute returns a list of strings
        /// for the same name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void SetServiceAttribute(string attributeName, string attributeValue);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<string> GetServiceAttribute(string attributeName);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void SetAuthorsForFeature(AdditionalFeature feature, List<Guid> users);

        /// <summary>
        /// Unlike SetAuthorsForFeature's single list, this version takes separate lists of users to
        /// add and to remove.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void SetAuthorsForFeatureV2(AdditionalFeature feature, List<Guid> usersToAdd, List<Guid> usersToRemove);

        /// <summary>
        /// feature is a plain int, so any number passes serialization, unlike the AdditionalFeature
        /// enum the operations above take.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<UserData> GetUsersForFeature(int feature);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void SetUserForFeature(Guid userGuid, int feature);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void RemoveUserFromFeature(Guid userGuid, int feature);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        PasswordExpirySettingInfo GetPasswordExpirySettings();

        /// <summary>
        /// The setting name and value travel as plain strings.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        string GetProtectedServiceSetting(string name);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void SetProtectedServiceSetting(string name, string value);
    }
}
