using System.Runtime.Serialization;
using TalraLio.Core;

namespace TalraLio.WcfServices.Faults
{
    // Fault details the WCF contracts of TalraLio.WcfServices declare in their [FaultContract]s.

    /// <summary>
    /// Fault carrying a <see cref="BhErrorCode"/> and its message.
    /// </summary>
    [DataContract]
    public class BhErrorCodeFault
    {
        [DataMember]
        public BhErrorCode ErrorCode { get; set; }

        [DataMember]
        public string Message { get; set; }
    }

    /// <summary>
    /// The requested item does not exist.
    /// </summary>
    [DataContract]
    public class BhNotFoundFault : BhErrorCodeFault
    {
    }

    /// <summary>
    /// The operation was refused because one of its preconditions did not hold.
    /// </summary>
    [DataContract]
    public class BhOperationViolatedPreconditionFault : BhErrorCodeFault
    {
    }

    /// <summary>
    /// An item of that name or key already exists.
    /// </summary>
    [DataContract]
    public class DuplicateFault : BhErrorCodeFault
    {
    }

    /// <summary>
    /// The workflow named by the call does not exist.
    /// </summary>
    [DataContract]
    public class WorkflowDoesNotExistFault : BhErrorCodeFault
    {
    }

    /// <summary>
    /// A job could not be built from the message sent.
    /// </summary>
    [DataContract]
    public class JobBuildingFault : BhErrorCodeFault
    {
    }
}
