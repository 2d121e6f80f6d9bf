using System.Drawing;
using System.Linq;
using TalraLio.Client.Common.Infrastructure.Interfaces;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Primary-screen positions and conversions between device pixels and 96 DPI units.
    /// </summary>
    public class ScreenCalculator : IScreenCalculator
    {
        /// <summary>
        /// The scale factor is actual DPI over 96, so 144 DPI gives 1.5.
        /// </summary>
        private const int StandardDpi = 96;

        private readonly IScreenWrapper _screenWrapper;

        public ScreenCalculator(IScreenWrapper screenWrapper)
        {
            _screenWrapper = screenWrapper;
        }

        /// <summary>
        /// Calculates the centre of the primary screen
        /// </summary>
        /// <param name="isDpiAware">Optionally return the point scaled to work in the window locations WPF uses.</param>
        /// <returns>Centre point of the primary screen.</returns>
        public Point CalculateCentreOfPrimaryScreen(bool isDpiAware = false)
        {
            Point? centrePoint = null;
            // There is no early exit, so the last screen reporting primary wins. With no primary
            // screen the result is (0, 0).
            for (var i = 0; i < _screenWrapper.NumberOfScreens; i++)
            {
                if (_screenWrapper.IsPrimary(i))
                {
                    // Integer halving, so a width of 1921 gives 960.
                    centrePoint = new Point(_screenWrapper.WidthOfScreen(i) / 2, _screenWrapper.HeightOfScreen(i) / 2);
                }
            }

            if (isDpiAware && centrePoint.HasValue)
            {
                var pointX = (double) centrePoint.Value.X;
                var pointY = (double) centrePoint.Value.Y;
                // At 144 DPI, a centre of (960, 540) becomes (640, 360) in WPF units.
                ConvertFromStandardDpi(ref pointX, ref pointY);

                // The cast truncates any fraction.
                centrePoint = new Point((int) pointX, (int) pointY);
            }

            return centrePoint ?? new Point();
        }

        /// <summary>
        /// Calculate the centre right hand side coordinates of the primary screen.
        /// </summary>
        /// <returns>Right point of the primary screen.</returns>
        public Point CalculateRightCentreOfPrimaryScreen()
        {
            for (var i = 0; i < _screenWrapper.NumberOfScreens; i++)
            {
                if (_screenWrapper.IsPrimary(i))
                {
                    // The x coordinate is the full width, which is the primary screen's right
                    // edge.
                    return new Point(_screenWrapper.WidthOfScreen(i), _screenWrapper.HeightOfScreen(i) / 2);
                }
            }

            return new Point();
        }

        /// <summary>
        /// Convert the passed in position into a standardised screen position
        /// </summary>
        /// <param name="position">The position (x and y) of the mouse.</param>
        /// <returns>Position of the mouse with respect to the application.</returns>
        public Point ConvertPositionToStandardDpi(Point position)
        {
            double x = position.X, y = position.Y;
            ConvertToStandardDpi(ref x, ref y);
            return new Point((int)x, (int)y);
        }

        /// <summary>
        /// Convert the passed in standardised screen position (96 DPI screen) into a position for the actual screen
        /// </summary>
        /// <param name="position">The position (x and y) of the mouse.</param>
        /// <returns>Position of the mouse with respect to the graphics system.</returns>
        public Point ConvertPositionFromStandardDpi(Point position)
        {
            double x = position.X, y = position.Y;
            ConvertFromStandardDpi(ref x, ref y);
            return new Point((int)x, (int)y);
        }

        /// <summary>
        /// Convert the point to a standardised screen position
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        public void ConvertToStandardDpi(ref double x, ref double y)
        {
            float dpiX, dpiY;
            _screenWrapper.GetDpi(out dpiX, out dpiY);

            // Multiplies, so 100 becomes 125 at 120 DPI.
            x = x * (dpiX / StandardDpi);
            y = y * (dpiY / StandardDpi);
        }

        /// <summary>
        /// Convert the point from a standardised screen position
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        public void ConvertFromStandardDpi(ref double x, ref double y)
        {
            float dpiX, dpiY;
            _screenWrapper.GetDpi(out dpiX, out dpiY);

            // Divides, so 125 becomes 100 at 120 DPI.
            x = x / (dpiX / StandardDpi);
            y = y / (dpiY / StandardDpi);
        }

        public bool IsWindowInView(Rectangle windowRectangle)
        {
            // The window must lie wholly inside one screen's bounds. A window spanning two screens
            // is not in view.
            return _screenWrapper.GetAllBounds().Any(screenBounds => screenBounds.Contains(windowRectangle));
        }

        public void CenterOnPrimary(ref Rectangle windowRectangle)
        {
            // Uses the unscaled centre, so the rectangle is in screen pixels. A centre of (960,
            // 540) with a 300×201 window places it at (810, 440).
            var centrePoint = CalculateCentreOfPrimaryScreen();
            var x = centrePoint.X - (windowRectangle.Width / 2);
            var y = centrePoint.Y - (windowRectangle.Height / 2);
            windowRectangle.Location = new Point(x, y);
        }

        public Rectangle GetScreenWorkingArea(Point position)
        {
            // Returns an empty rectangle when no screen contains the point.
            var screenPosition = _screenWrapper.AllScreens.FirstOrDefault(p => p.Bounds.Contains(position));
            return screenPosition?.WorkingArea ?? Rectangle.Empty;
        }

        public bool IsWidgetInView(Rectangle windowRectangle)
        {
            // Any overlap with a working area counts, unlike IsWindowInView, which needs full
            // containment.
            return _screenWrapper.GetWorkingArea()
                .Any(s => s.IntersectsWith(windowRectangle));
        }
    }
}
