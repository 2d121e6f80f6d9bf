using System;
using System.Drawing;

namespace TalraLio.Common.Devices
{
    /// <summary>
    /// Container for UI helper routines
    /// </summary>
    public class UIHelper
    {

        #region enums
        /// <summary>
        /// Enumeration of the different ways of showing a window
        /// using ShowWindow
        /// </summary>
        public enum ShowWindowConstants : int
        {
            /// <summary>
            /// Hides the window and activates another window.
            /// </summary>
            SW_HIDE = 0,

            /// <summary>
            /// Activates the window and displays it in its current size and position.
            /// </summary>
            SW_SHOW = 5,
        }
        #endregion

        /// <summary>
        /// Convert a hex value to a Color.
        /// </summary>
        /// <param name="colourValue">Hex value of a colour to be represented.</param>
        /// <returns>Colour value for specified hex value.</returns>
        public static System.Drawing.Color GetTextColour(int colourValue)
        {
            // Takes an RGB value packed as 0xRRGGBB. For example, 0x336699 gives red 0x33, green
            // 0x66 and blue 0x99.
            Color nameColor = Color.Black;

            // Used as the mask for all three channels. Each channel is shifted down before
            // masking, so any bits above 24, such as an alpha byte, are ignored.
            int blueMask = 0xFF;

            int blue = colourValue & blueMask;
            int green = (colourValue >> 8) & blueMask;
            int red = (colourValue >> 16) & blueMask;

            try
            {
                // Every channel is already between 0 and 255 after masking, so FromArgb is given
                // the result opaque. The catch only falls back to black.
                nameColor = Color.FromArgb(red, green, blue);
            }
            catch (Exception)
            {
                nameColor = Color.Black;
            }

            return nameColor;
        }
    }
}
