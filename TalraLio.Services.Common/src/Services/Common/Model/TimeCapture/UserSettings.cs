/*
 * Data contract holding per-user settings, at present a culture name, keyed by a numeric id and
 * linked to the user by UserId.
 */
using System;
using System.Runtime.Serialization;
namespace TalraLio.Services.Common.Model.TimeCapture
{
    [DataContract]
    public class UserSettings : IExtensibleDataObject
    {
        [DataMember]
        public long Id { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public string Culture { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
