/*
 * Data contract for an attachment entry, mapping the JSON keys attachment_id, id, name and size
 * one to one onto properties with the same names.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace TalraLio.Client.AddIns.Attachments.iManage.Api.REST.DataContracts
{
    [ExcludeFromCodeCoverage]
    [DataContract]
    internal sealed class Attachment
    {
        [DataMember(Name = "attachment_id")]
        public string attachment_id { get; set; }

        [DataMember(Name = "id")]
        public string id { get; set; }

        [DataMember(Name = "name")]
        public string name { get; set; }

        [DataMember(Name = "size")]
        public int size { get; set; }
    }
}
