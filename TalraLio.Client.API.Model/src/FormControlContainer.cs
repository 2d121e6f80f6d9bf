/*
 * Groups form controls and container properties for the section whose Guid is held in SectionId.
 */
using TalraLio.Services.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Model
{
    public class FormControlContainer
    {
        public Guid Id { get; set; }

        public Guid SectionId { get; set; }

        public int Type { get; set; }

        public bool Deleted { get; set; }
        /// <summary>
        /// Defaults to the ControlVersion entry for key 25, read when each object is constructed;
        /// the setter can replace it.
        /// </summary>
        public short Version { get; set; } = TalraLio.NetCommon.Forms.ControlVersion[25];
        public ICollection<FormControl> Controls { get; set; }

        public ICollection<ControlContainerProperty> Properties { get; set; }
    }
}
