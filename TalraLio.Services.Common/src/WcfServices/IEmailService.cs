/*
 * Declares the WCF contract for the email queue. Callers create email requests from a template
 * with argument lists, attach data, update or delete emails, and read back unsent ones together
 * with their attachment bytes. Every operation allows a caller's transaction to flow in, so an
 * email request and its attachments can be committed together.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TalraLio.Core.DataContracts.Email;
using TalraLio.NetCommon;
using TalraLio.WcfServices.Faults;

namespace TalraLio.WcfServices
{
    [ServiceContract]
    public interface IEmailService
    {
        [OperationContract]
        [FaultContract(typeof(FaultException<JobBuildingFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<EmailInfo> GetUnsentEmails();

        [OperationContract]
        [FaultContract(typeof(FaultException<JobBuildingFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        byte[] GetAttachmentData(Guid attachmentGuid);

        /// <summary>
        /// subjectArguments defaults to null only for C# callers of this interface.
        /// GenerateDraftEmailRequest takes the same parameters.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (FaultException<BhErrorCodeFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]        
        Guid GenerateEmailRequest(string emailAddress, Guid templateGuid, string[] arguments, string[] subjectArguments = null);
        
        [OperationContract]
        [FaultContract(typeof (FaultException<BhErrorCodeFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        Guid GenerateDraftEmailRequest(string emailAddress, Guid templateGuid, string[] arguments, string[] subjectArguments = null);

        [OperationContract]
        [FaultContract(typeof (FaultException<BhErrorCodeFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]        
        void AddAttachment(EmailAttachmentMessage attachmentMessage);

        /// <summary>
        /// Sets body, address, subject, status and attempt count in a single call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (FaultException<BhErrorCodeFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]        
        void UpdateEmail(Guid emailGuid, string body, string address, string subject, EmailStatus status, int attempts);

        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void DeleteEmail(Guid emailGuid);

        /// <summary>
        /// Unlike the Generate calls, this takes sequences rather than arrays, gives the locale as
        /// a string, returns no Guid and has no optional parameters.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void QueueEmailForSend(string emailAddress, Guid templateGuid, IEnumerable<string> arguments, IEnumerable<string> subjectArguments, string locale);
    }
}
