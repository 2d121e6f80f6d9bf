using TalraLio.Services.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Model
{
    /// <summary>
    /// One selectable value of a form control. Order sets its place in the list, and ParentId links
    /// it to a parent value.
    /// </summary>
    public class DataValue
    {
        public string Id { get; set; }
        /// <summary>
        /// Provide <see cref="TalraLio.NetCommon.Forms.DataValueIdType"/> to identify
        /// </summary>
        public int IdType { get; set; }
        public Guid SourceId { get; set; }

        public string Value { get; set; }

        public int Order { get; set; }

        /// <summary>
        /// Marks a value that is local rather than coming from SourceId.
        /// </summary>
        public bool Local { get; set; }
        public string ParentId { get; set; }

        /// <summary>
        /// Values of <see cref="IdType"/>: 0, the value every converter sets for a string Id (form choices, REST clients/matters).
        /// </summary>
        public static class DataValueIdType
        {
            public const int String = 0;
        }
    }
}
