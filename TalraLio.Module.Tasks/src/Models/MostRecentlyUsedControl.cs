/*
 * Most-recently-used data for one form control. MostRecentlyUsedProvider fills either Values or
 * ParentId, never both.
 */
namespace TalraLio.Module.Tasks.Models
{
    using System;
    using System.Collections.Generic;
    using TalraLio.Client.API.Model;

    internal class MostRecentlyUsedControl
    {
        public Guid ControlId { get; set; }

        public List<DataValue> Values { get; set; }

        public Guid? ParentId { get; set; }
    }
}
