/*
 * Serializable group of activities that share one Id and one affected user.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture
{
    [DataContract]
    public class ActivityConflict: IExtensibleDataObject
    {
        [DataMember]
        public Int64 Id { get; set; }

        [DataMember]
        public UserRef AffectedUser { get; set; }

        /// <summary>
        /// Activities has no default value, so it stays null unless it is set or deserialized.
        /// </summary>
        [DataMember]
        public IEnumerable<Activity> Activities { get; set; }
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
