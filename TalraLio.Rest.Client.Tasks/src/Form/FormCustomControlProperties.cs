/*
 * Configures a custom control by URL and name, with an optional integration Guid, arrays of
 * fields, settings and sandbox options, and an integer timeout.
 */
using System;

namespace TalraLio.Rest.Client.Tasks.Models.Form
{
    public class FormCustomControlProperties
    {
        public string Url { get; set; }
        public string Name { get; set; }
        public Guid? IntegrationId { get; set; }
        public CustomControlField[] Fields { get; set; }
        public CustomControlSetting[] Settings { get; set; }
        public int Timeout { get; set; }
        public string[] SandboxOptions { get; set; }
    }
}
