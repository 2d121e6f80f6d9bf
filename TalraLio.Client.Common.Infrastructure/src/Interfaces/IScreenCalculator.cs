namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    using System.Drawing;

    /// <summary>
    /// Positions windows on the screen and converts coordinates between the current DPI and the
    /// standard DPI. Every point produced by one conversion should be passed back through the
    /// matching reverse conversion.
    /// </summary>
    public interface IScreenCalculator
    {
        /// <summary>
        /// A method that calculates the centre of the primary screen for a given window size. Defaults to a 1024*768 window
        /// </summary>
        /// <returns>A point containing the Top and Left of the window</returns>
        Point CalculateCentreOfPrimaryScreen(bool isDpiAware = false);
        
        /// <summary>
        /// A method that calculates the right centre of the primary screen for a given window size. Defaults to a 1024*768 window
        /// </summary>
        /// <returns>A point containing the Top and Left of the window</returns>
        Point CalculateRightCentreOfPrimaryScreen();
        
        /// <summary>
        /// A method that converts any point into a double unit considering the DPI of a java screen as standard.
        /// </summary>
        Point ConvertPositionToStandardDpi(Point position);

        /// <summary>
        /// A method that converts double unit point into initial popup dpi point considering the DPI of a java screen as standard.
        /// </summary>
        Point ConvertPositionFromStandardDpi(Point position);

        /// <summary>
        /// A method that converts double unit point into initial popup dpi point considering the
        /// DPI of a java screen as standard.
        /// Returns converted value by ref.
        /// </summary>
        void ConvertToStandardDpi(ref double x, ref double y);

        /// <summary>
        /// A method that converts double unit point into initial popup dpi point considering the
        /// DPI of a java screen as standard.
        /// Returns converted value by ref.
        /// </summary>
        void ConvertFromStandardDpi(ref double x, ref double y);

        /// <summary>
        /// A method that determines if a window is in view and practically accessible to the user
        /// </summary>
        /// <returns>true if the window is found to be visible on the screen, else false</returns>
        bool IsWindowInView(Rectangle area);

        /// <summary>
        /// A method that fetches the working area of the screen
        /// </summary>
        /// <returns>The working area rectangle of the screen</returns>
        Rectangle GetScreenWorkingArea(Point position);
        
        /// <summary>
        /// Moves the given rectangle in place so that it is centred on the primary screen. Its size
        /// is kept.
        /// </summary>
        void CenterOnPrimary(ref Rectangle windowRectangle);

        /// <summary>
        /// Checks a small widget window, which may need different visibility rules from a full
        /// window checked with IsWindowInView.
        /// </summary>
        bool IsWidgetInView(Rectangle windowRectangle);
    }
}
