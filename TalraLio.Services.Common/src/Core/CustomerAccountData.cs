using System;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
    /// <summary>
    /// This class holds the general information about a customer account.
    /// </summary>
    [DataContract]
    public class CustomerAccountData
    {
        ///<summary>
        ///Customer Account Guid.
        ///</summary>
        [DataMember]
        public Guid guid;
        ///<summary>
        ///Customer Account Name.
        ///</summary>
        [DataMember]
        public string name;
        ///<summary>
        ///Customer Account Description.
        ///</summary>
        [DataMember]
        public string desc;
        ///<summary>
        ///Whether the Customer Account is Active or inactive.
        ///</summary>
        [DataMember]
        public CustomerAccountStatus status;
        ///<summary>
        ///The Date the trial expires on.
        ///</summary>
        [DataMember]
        public DateTime trialExpiryDate;
    }
}
