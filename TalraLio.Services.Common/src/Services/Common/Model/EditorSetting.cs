/*
 * Holds an editor's font name and decimal font size under an id, and keeps unknown members for
 * round trips.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class EditorSetting : IModel, IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Font { get; set; }

        [DataMember]
        public decimal FontSize { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
