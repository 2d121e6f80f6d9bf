/*
 * Data contract pairing a user reference with a utilisation figure, as a decimal, from a given
 * start time.
 */
using System;
using System.Runtime.Serialization;
using TalraLio.Core;

namespace TalraLio.Services.Common.Model.TimeCapture
{
    [DataContract]
    public class UserUtilisation
    {
        [DataMember]
        public UserRef User { get; set; }

        [DataMember]
        public DateTimeOffset FromTime { get; set; }

        [DataMember]
        public decimal Utilisation { get; set; }

        /// <summary>
        /// Not marked DataMember, so it is not serialised as a member.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
