/*
 * Adds a service-user type, a delegation flag and web keys to User. The base constructor runs
 * first, so every User list is created along with WebKeys.
 */
namespace TalraLio.Services.Common.Model.v2
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class ServiceUser : User
    {
        public ServiceUser()
        {
            this.WebKeys = new List<WebKey>();
        }

        #region Properties
        [DataMember]
        public int ServiceUserType { get; set; }

        [DataMember]
        public bool AllowDelegation { get; set; }

        [DataMember]
        public List<WebKey> WebKeys { get; set; }
        #endregion
    }
}
