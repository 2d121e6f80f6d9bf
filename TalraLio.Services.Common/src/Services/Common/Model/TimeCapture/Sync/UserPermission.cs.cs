/*
 * Sync record that pairs a user id with a department id, with no id of its own and nothing else
 * beyond ExtensionData.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture.Sync
{
    [DataContract]
    public class UserPermission : IExtensibleDataObject
    {
        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public Guid DepartmentId { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
