using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Event Args for <see cref="SearchToggleEvent"/>
    /// </summary>
    public class SearchToggleEventArgs
    {
        /// <summary>
        /// Fixed at construction: true when search was turned on, false when it was turned off.
        /// </summary>
        public bool ToggledOn { get; }

        public SearchToggleEventArgs(bool toggledOn)
        {
            ToggledOn = toggledOn;
        }
    }

    /// <summary>
    /// Triggered when search has been toggled on or off
    /// </summary>
    public class SearchToggleEvent : PubSubEvent<SearchToggleEventArgs>
    {
    }
}
