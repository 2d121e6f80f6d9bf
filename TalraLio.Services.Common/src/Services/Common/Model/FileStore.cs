/*
 * A data contract pairing a Guid identifier with a path string.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class FileStore
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Path { get; set; }
    }
}
