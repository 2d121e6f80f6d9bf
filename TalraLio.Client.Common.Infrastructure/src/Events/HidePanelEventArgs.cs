using System;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Byte-backed bit flags, so sides combine; All is 7.
    /// </summary>
    [Flags]
    public enum PanelSidesFlags : byte
    {
        Left = 1,
        Right = 1 << 1,
        Bottom = 1 << 2,
        All = Left | Right | Bottom,
        Top = 1 << 3,
    }

    [ExcludeFromCodeCoverage] //Simple eventargs
    public class HidePanelEventArgs
    {
        /// <summary>
        /// Hide false means the chosen panels are shown instead.
        /// </summary>
        public bool Hide { get; set; }

        /// <summary>
        /// Sets the panels to hide or show when receiving the event.
        /// </summary>
        public PanelSidesFlags PanelsToHide { get; set; }
    }
}
