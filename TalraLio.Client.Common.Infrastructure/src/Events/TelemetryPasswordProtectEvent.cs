/*
 * Prism pub-sub event whose payload holds a single action string, fixed in the constructor.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    [ExcludeFromCodeCoverage] //Simple event with no logic
    public class TelemetryPasswordProtectEventArgs
    {
        public TelemetryPasswordProtectEventArgs(string action)
        {
            Action = action;
        }

        /// <summary>
        /// Get-only; the constructor does no checking, so a null or empty action passes through
        /// unchanged.
        /// </summary>
        public string Action { get; }
    }

    [ExcludeFromCodeCoverage] //Simple event with no logic!
    public class TelemetryPasswordProtectEvent : PubSubEvent<TelemetryPasswordProtectEventArgs>
    {
    }
}
