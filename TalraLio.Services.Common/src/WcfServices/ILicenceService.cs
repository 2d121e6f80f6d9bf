/*
 * Declares the WCF contract for licence queries. It verifies speech recognition licences, checks
 * whether given features, add-ins and users are licensed, reports licence counts, and returns the
 * services' version. Every operation declares BhErrorCodeFault, so any licence check can end in a
 * typed fault rather than an answer.
 */
using System;
using System.ServiceModel;
using TalraLio.Core;
using TalraLio.WcfServices.Faults;

namespace TalraLio.WcfServices
{
    [ServiceContract]
    public interface ILicenceService 
    {
        /// <summary>
        /// These speech recognition calls take the AdditionalFeature enum, while the per-user and
        /// count calls below take the feature as a plain int.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        SpeechRecognitionLicenceInfo GetSpeechRecognitonLicenceInfo(AdditionalFeature feature);
    
        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        SpeechRecognitionLicenceState VerifySpeechRecognitionLicence(AdditionalFeature feature);
    
        /// <summary>
        /// Checks for a given author, unlike VerifySpeechRecognitionLicence, which takes only the
        /// feature.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        SpeechRecognitionLicenceState VerifySpeechRecognitionTask(Guid authorGuid, AdditionalFeature feature);
    
        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        bool IsOfficeIntegrationLicenced();

        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        bool IsEmailNotificationLicenced();

        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        bool IsAudioFileExportLicensed();

        /// <summary>
        /// Add-ins are looked up by step type Guid, the same kind of id that
        /// IBhWorkflowService.AddStepType registers.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        bool IsAddinLicensed(Guid stepTypeGuid);

        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        Version GetServicesVersion();

        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        bool IsSessionViewerLicenced();

        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        bool IsUserLicensedForClientSideSR(Guid userGuid);

        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        bool IsUserLicensedForFeature(Guid userGuid, int feature);

        /// <summary>
        /// Taken together with GetNumberOfLicencesUsedForFeature, this lets a caller compare
        /// licences held against licences in use for one feature.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        int GetNumberOfLicencesForFeature(int feature);

        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        int GetNumberOfLicencesUsedForFeature(int feature);

        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        bool IsEmailGatewayLicensed();
    }
}
