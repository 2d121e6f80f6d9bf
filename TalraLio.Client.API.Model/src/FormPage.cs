/*
 * Describes one ordered page of a form instance and holds its sections.
 */
using TalraLio.Services.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Model
{
    public class FormPage
    {
        public Guid Id { get; set; }

        public Guid InstanceId { get; set; }

        public string Name { get; set; }

        public int Order { get; set; }

        public bool Deleted { get; set; }
        /// <summary>
        /// Defaults to the ControlVersion entry for key 23, looked up when each FormPage is
        /// constructed.
        /// </summary>
        public short Version { get; set; } = TalraLio.NetCommon.Forms.ControlVersion[23];
        public ICollection<FormSection> Sections { get; set; }
    }
}
