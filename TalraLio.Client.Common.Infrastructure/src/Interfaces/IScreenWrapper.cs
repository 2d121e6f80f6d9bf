/*
 * Declares an abstraction over the Windows Forms screen list, exposing the screens as an array, a
 * count and a sequence, plus per-index geometry queries and DPI values.
 */
namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    public interface IScreenWrapper
    {
        Screen[] AllScreens { get; }
        
        int NumberOfScreens { get; }

        IEnumerable<Screen> ScreensAsList { get; }

        Rectangle Bounds(int index);

        IEnumerable<Rectangle> GetAllBounds();

        bool IsPrimary(int index);

        int LeftPositionOfScreen(int screenIndex);

        int WidthOfScreen(int screenIndex);

        int TopPositionOfScreen(int screenIndex);

        int HeightOfScreen(int screenIndex);

        /// <summary>
        /// Horizontal and vertical DPI come back through out parameters rather than as a return
        /// value.
        /// </summary>
        void GetDpi(out float x, out float y);

        IEnumerable<Rectangle> GetWorkingArea();
    }
}
