/*
 * Work type contract: name, usage value and disabled flag, plus optional form, priority and
 * workflow ids, a filename and a deadline management flag.
 */
using System;

namespace TalraLio.Client.Models
{
    public interface IWorkTypeViewModel
    {
        bool Disabled { get; set; }
        Guid? FormId { get; set; }
        Guid Id { get; set; }
        string Name { get; set; }
        Guid? PriorityId { get; set; }
        int Usage { get; set; }
        Guid? WorkflowId { get; set; }
        bool DeadlineManagement { get; set; }
        string Filename { get; set; }
    }
}
