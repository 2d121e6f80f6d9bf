/*
 * Describes one control on a form: its container, source, type, order, layout, flags, child
 * properties and data values.
 */
using TalraLio.Services.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Model
{
    public class FormControl
    {
        private short _version;
        public Guid Id { get; set; }

        public Guid ContainerId { get; set; }

        public Guid? SourceId { get; set; }

        public Guid? FilterControlId { get; set; }

        public string DisplayName { get; set; }

        public int Type { get; set; }

        public int Order { get; set; }

        public string DefaultValue { get; set; }

        public bool Required { get; set; }

        public bool Visible { get; set; }

        /// <summary>
        /// Reads lazily: while the stored version is 0, the getter looks up ControlVersion by Type
        /// and stores any hit, so later reads skip the lookup and a later change to Type no longer
        /// affects the version. If no entry exists, it stays 0. Setting 0 turns the lookup back on.
        /// </summary>
        public short Version { get => _version = _version == 0 && TalraLio.NetCommon.Forms.ControlVersion.TryGetValue(Type, out var version) ? version : _version; set => _version = value; }

        public short Size { get; set; }

        public short Space { get; set; }

        public bool Deleted { get; set; }

        public Guid? CustomControlId { get; set; }

        public string CustomAttributeName { get; set; }
        public Guid? ParentId { get; set; }
        public bool MRUEnabled { get; set; }
        public ICollection<FormControlProperty> Properties { get; set; }

        public List<DataValue> DataValues { get; set; }
    }
}
