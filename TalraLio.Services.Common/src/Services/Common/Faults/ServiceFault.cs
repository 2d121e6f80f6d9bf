/*
 * Fault detail sent to WCF clients inside FaultException<ServiceFault>, holding an integer error
 * code and a message as data members. The constructors chain down to the two-argument one, so the
 * parameterless form gives the other-error code with an empty message. The static helpers wrap a
 * new fault, with or without a given code, ready to throw.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using TalraLio.Core;

namespace TalraLio.Services.Common.Faults
{
    [DataContract]
	public class ServiceFault
	{
        #region Constructors

        public ServiceFault()
            : this((int)TalraLio.Core.ErrorCode.OtherErrorMessage)
        { }

        public ServiceFault(int errorCode)
			: this(errorCode, string.Empty)
		{ }

		public ServiceFault(int errorCode, string message)
		{
			ErrorCode = errorCode;
			Message = message;
		}

        #endregion

        #region Properties

        [DataMember]
		public int ErrorCode { get; set; }

		[DataMember]
		public string Message { get; set; }

        #endregion

        #region Public methods

        public static FaultException<ServiceFault> CreateFaultException(ErrorCode errorCode)
        {
            return new FaultException<ServiceFault>(new ServiceFault((int)errorCode));
        }

        public static FaultException<ServiceFault> CreateFaultException()
        {
            return new FaultException<ServiceFault>(new ServiceFault());
        }

        #endregion
    }
}
