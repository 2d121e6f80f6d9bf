using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Object to hold the TogglePanel Event Args
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class TogglePanelEventArgs
    {
        /// <summary>
        /// Gets or Sets if the Panel Should be Pinned Open
        /// </summary>
        public bool PinOpen { get; set; }

        /// <summary>
        /// Gets or Sets the Id of the Panel that is to be Toggled
        /// </summary>
        public string PanelId { get; set; }
    }

    /// <summary>
    /// Requests that a docking panel be toggled open or closed.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class TogglePanelEvent : PubSubEvent<TogglePanelEventArgs>
    {
    }
}
