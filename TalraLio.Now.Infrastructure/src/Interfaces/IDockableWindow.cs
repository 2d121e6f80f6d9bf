namespace TalraLio.Now.Infrastructure.Interfaces
{
    /// <summary>
    /// A window that can be docked to a screen region (the Now pebble window): its position and
    /// size, and the docking area, the part of it that stays on screen when docked.
    /// </summary>
    public interface IDockableWindow
    {
        double Left { get; set; }

        double Top { get; set; }

        double Width { get; set; }

        double Height { get; set; }

        double DockingAreaLeft { get; set; }

        double DockingAreaTop { get; set; }

        double DockingAreaWidth { get; set; }

        double DockingAreaHeight { get; set; }
    }
}
