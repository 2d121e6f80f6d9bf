/*
 * One dictation read from a device. Index matches the index in dictation-ready events. It also
 * holds file names, a length string, title, draft flag, workflow, priority and worktype Guids and
 * an optional due date.
 */
using System;

namespace TalraLio.Client.Module.Devices.Model
{
    public interface IPortableTask
    {
        int Index { get; set; }
        string FileName { get; set; }
        string OriginalFileName { get; set; }
        string Length { get; set; }
        string Title { get; set; }
        bool Draft { get; set; }
        Guid Workflow { get; set; }
        Guid Priority { get; set; }
        Guid Worktype { get; set; }
        DateTime? RequiredBy { get; set; }
    }
}
