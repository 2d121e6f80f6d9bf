/*
 * Describes one ordered section of a form page, with its column count, an optional visibility
 * condition and its control containers.
 */
using TalraLio.Services.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Model
{
    public class FormSection
    {
        public Guid Id { get; set; }

        public Guid PageId { get; set; }

        public int Order { get; set; }

        public string Name { get; set; }

        public bool Deleted { get; set; }

        public short NumberOfColumns { get; set; }

        public FormFieldCondition VisibilityCondition { get; set; }
        /// <summary>
        /// Defaults to the ControlVersion entry for key 24, looked up when each FormSection is
        /// constructed.
        /// </summary>
        public short Version { get; set; } = TalraLio.NetCommon.Forms.ControlVersion[24];

        public ICollection<FormControlContainer> ControlContainers { get; set; }
    }
}
