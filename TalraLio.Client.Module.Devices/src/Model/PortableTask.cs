/*
 * Mutable data holder for IPortableTask: an index, two file names, a length kept as text, a title,
 * a draft flag, three Guid identifiers and an optional RequiredBy date.
 */
using System;

using TalraLio.Client.Common.UI;

namespace TalraLio.Client.Module.Devices.Model {
    public class PortableTask: IPortableTask {
        public int Index { get; set; }

        public string FileName { get; set; }

        public string OriginalFileName { get; set; }
        
        public string Length { get; set; }

        public string Title { get; set; }

        public bool Draft { get; set; }

        public Guid Workflow { get; set; }

        public Guid Priority { get; set; }

        public Guid Worktype { get; set; }

        public DateTime? RequiredBy { get; set; }
    }
}
