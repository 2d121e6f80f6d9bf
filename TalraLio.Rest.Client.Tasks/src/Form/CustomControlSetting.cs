using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Rest.Client.Tasks.Models.Form
{
    /// <summary>
    /// Provides information about a setting for a custom control.
    /// </summary>
    public class CustomControlSetting
    {
        /// <summary>
        /// Name of the setting.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Value of the setting, type specific.
        /// </summary>
        public string Value { get; set; }
    }
}
