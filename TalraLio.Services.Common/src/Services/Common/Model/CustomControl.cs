/*
 * Describes a custom control: its id, address and image and icon addresses, its fields and
 * settings as strings, an optional integration id, a name and description, an optional timeout and
 * sandbox options.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class CustomControl
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Uri Url { get; set; }

        [DataMember]
        public string Fields { get; set; }

        [DataMember]
        public string Settings { get; set; }

        [DataMember]
        public Guid? IntegrationId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public Uri ImageUrl { get; set; }

        [DataMember]
        public Uri IconUrl { get; set; }

        /// <summary>
        /// Nullable, so a control can leave the timeout unset instead of giving 0.
        /// </summary>
        [DataMember]
        public int? Timeout { get; set; }

        [DataMember]
        public string[] SandboxOptions { get; set; }
    }
}
