/*
 * Data contract pairing a department reference with a utilisation figure, as a decimal, from a
 * given start time.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture
{
    [DataContract]
    public class DepartmentUtilisation
    {
        [DataMember]
        public DepartmentRef Department { get; set; }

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
