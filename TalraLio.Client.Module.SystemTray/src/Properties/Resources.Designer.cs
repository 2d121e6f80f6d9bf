namespace TalraLio.Client.Module.SystemTray.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly-typed resources of the system tray module: the tray menu captions, the tooltip's
    /// priority line, and the tray icon (an embedded .ico).
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static Icon talraLioIcon;

        internal static ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new ResourceManager("TalraLio.Client.Module.SystemTray.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture { get; set; }

        /// <summary>Looks up a localized string similar to Audio Preferences.</summary>
        internal static string AudioPreferences => ResourceManager.GetString("AudioPreferences", Culture);

        /// <summary>Looks up a localized string similar to Settings.</summary>
        internal static string Settings => ResourceManager.GetString("Settings", Culture);

        /// <summary>Looks up a localized string similar to Toggle Assistant.</summary>
        internal static string ToggleAssistant => ResourceManager.GetString("ToggleAssistant", Culture);

        /// <summary>Looks up a localized string similar to {0} {1} {2}: count, priority name, task/tasks.</summary>
        internal static string NumberOfPriorities => ResourceManager.GetString("NumberOfPriorities", Culture);

        /// <summary>Looks up a localized string similar to task.</summary>
        internal static string Task => ResourceManager.GetString("Task", Culture);

        /// <summary>Looks up a localized string similar to tasks.</summary>
        internal static string Tasks => ResourceManager.GetString("Tasks", Culture);

        /// <summary>The tray icon.</summary>
        internal static Icon TalraLioIcon
        {
            get
            {
                if (talraLioIcon == null)
                {
                    using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("TalraLio.Client.Module.SystemTray.Resources.TalraLioIcon.ico"))
                    {
                        talraLioIcon = new Icon(stream);
                    }
                }
                return talraLioIcon;
            }
        }
    }
}
