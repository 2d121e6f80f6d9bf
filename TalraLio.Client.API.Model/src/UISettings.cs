/*
 * Stores a window's saved position, size, size limits, topmost and mini-mode flags and display
 * modes.
 */
using TalraLio.Services.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Model
{
    public class UISettings
    {
        public Guid Id { get; set; }

        public int WindowX { get; set; }

        public int WindowY { get; set; }

        public bool AlwaysOnTop { get; set; }

        public bool Maximized { get; set; }

        public WindowSize WindowSize { get; set; }

        public double Height { get; set; }

        public double Width { get; set; }

        /// <summary>
        /// Starts false, the same as the bool default, so a settings object that never sets it is
        /// not in mini mode.
        /// </summary>
        public bool MiniMode { get; set; } = false;
        /// <summary>
        /// 0 - WidthAndHeight,1-Width,2-Height,3 - None
        /// </summary>
        public int? SizeToContent { get; set; }
        /// <summary>
        /// 0 - NoResize,1-CanResize,2-CanResizeWithGrip,3-CanMinimize
        /// </summary>
        public int? ResizeMode { get; set; }
        /// <summary>
        /// 0 -Normal,1- Minimized,2-Maximized
        /// </summary>
        public int? WindowState { get; set; }

        /// <summary>
        /// These size limits, like the mode codes above, are nullable, so an unset value stays
        /// distinct from zero, which for the modes is itself a named option.
        /// </summary>
        public double? MinWidth { get; set; }

        public double? MaxHeight { get; set; }

        public double? MaxWidth { get; set; }

        public double? MinHeight { get; set; }
    }
}
