/*
 * Defines one piece of a form instance's title, placed by Order, made of a prefix, a custom
 * attribute and a suffix.
 */
using System;

namespace TalraLio.Rest.Client.Tasks.Models.Form
{
    public class FormTitleSetting
    {
        public Guid Id { get; set; }
        public Guid InstanceId { get; set; }
        public int Order { get; set; }
        public string Prefix { get; set; }
        public string CustomAttribute { get; set; }
        public string Suffix { get; set; }
    }
}
