using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Object to hold the PanelToggled Event Args
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PanelToggledEventArgs
    {
        /// <summary>
        /// Gets or Sets the Pinned Open Indicator
        /// </summary>
        public bool PinnedOpen { get; set; }

        /// <summary>
        /// Gets or Sets Panel Position
        /// </summary>
        public Dock Position { get; set; }

        /// <summary>
        /// Gets or Sets the Panel Width or Height
        /// </summary>
        public int WidthOrHeight { get; set; }
    }

    /// <summary>
    /// Event to notify System of a Panel's Position
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PanelToggledEvent : PubSubEvent<PanelToggledEventArgs>
    {
    }
}
