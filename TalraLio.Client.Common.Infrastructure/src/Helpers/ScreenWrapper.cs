/*
 * Exposes the static Windows Forms screen list through an instance interface, so callers can query
 * monitor count, bounds, working areas, primary flag and DPI. Every member reads Screen.AllScreens
 * again, so each call sees the monitor layout as it is at that moment.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using TalraLio.Client.API;
using TalraLio.Client.Common.Infrastructure.Interfaces;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    [ExcludeFromCodeCoverage]
    public class ScreenWrapper : IScreenWrapper
    {
        public System.Windows.Forms.Screen[] AllScreens => System.Windows.Forms.Screen.AllScreens;

        public int NumberOfScreens => System.Windows.Forms.Screen.AllScreens.Length;

        public IEnumerable<System.Windows.Forms.Screen> ScreensAsList 
            => System.Windows.Forms.Screen.AllScreens.ToList();

        /// <summary>
        /// An index outside 0 to NumberOfScreens minus one throws IndexOutOfRangeException, and the
        /// same holds for every index-taking method below.
        /// </summary>
        public Rectangle Bounds(int index)
        {
            return System.Windows.Forms.Screen.AllScreens[index].Bounds;
        }

        /// <summary>
        /// The projection is deferred: the array is fetched now, but each Bounds is read only when
        /// the caller enumerates the sequence.
        /// </summary>
        public IEnumerable<Rectangle> GetAllBounds()
        {
            return System.Windows.Forms.Screen.AllScreens.Select(x => x.Bounds);
        }

        public int LeftPositionOfScreen(int screenIndex)
        {
            return System.Windows.Forms.Screen.AllScreens[screenIndex].Bounds.Left;
        }

        public int TopPositionOfScreen(int screenIndex)
        {
            return System.Windows.Forms.Screen.AllScreens[screenIndex].Bounds.Top;
        }

        public int WidthOfScreen(int screenIndex)
        {
            return System.Windows.Forms.Screen.AllScreens[screenIndex].Bounds.Width;
        }

        public int HeightOfScreen(int screenIndex)
        {
            return System.Windows.Forms.Screen.AllScreens[screenIndex].Bounds.Height;
        }

        public bool IsPrimary(int index)
        {
            return System.Windows.Forms.Screen.AllScreens[index].Primary;
        }

        /// <summary>
        /// A Graphics for the null window handle covers the whole screen, so this yields the system
        /// DPI, e.g. 96 by 96 at 100% scaling; the using block disposes it after reading.
        /// </summary>
        public void GetDpi(out float x, out float y)
        {
            using (Graphics g = Graphics.FromHwnd(System.IntPtr.Zero))
            {
                x = g.DpiX;
                y = g.DpiY;
            }
        }

        /// <summary>
        /// Unlike Bounds, WorkingArea leaves out the taskbar and docked toolbars.
        /// </summary>
        public IEnumerable<Rectangle> GetWorkingArea()
        {
            return System.Windows.Forms.Screen.AllScreens.Select(s => s.WorkingArea);
        }
    }
}
