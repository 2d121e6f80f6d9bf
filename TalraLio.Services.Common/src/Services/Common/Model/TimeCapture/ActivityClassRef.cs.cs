/*
 * Small serializable reference to an activity class that carries only its Id and Name;
 * Activity.Class holds one, and unknown members go to ExtensionData.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture
{
    /// <summary>
    /// Lightweight ActivityClass for use in Activities
    /// </summary>
    [DataContract]
    public class ActivityClassRef : IExtensibleDataObject
    {
        [DataMember]
        public Int64 Id { get; set; }

        [DataMember]
        public String Name { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
