/*
 * One piece of a form title: its id, instance id and order, a custom attribute, and the prefix and
 * suffix text around it.
 */
using System;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface IFormTitleSettingViewModel
    {
        Guid Id { get; set; }
        Guid InstanceId { get; set; }
        int Order { get; set; }
        string Prefix { get; set; }
        string CustomAttribute { get; set; }
        string Suffix { get; set; }
    }
}
