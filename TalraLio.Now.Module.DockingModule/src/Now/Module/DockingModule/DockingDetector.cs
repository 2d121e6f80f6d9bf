/*
 * Grades a dockable window against a docking region using the centre of its docking area and a
 * tolerance band.
 */
using System.Windows;
using TalraLio.Now.Infrastructure.Interfaces;
using TalraLio.Now.Module.DockingModule.Interfaces;

namespace TalraLio.Now.Module.DockingModule
{
    public class DockingDetector : IDockingDetector
    {
        public DockingDetector()
        {
            // Default band of 50 units on each side of a region.
            Tolerance = 50;
        }

        public int Tolerance { get; set; }

        public DockMatch IsPointInDockingRegion(Point point, DockingRegion region)
        {
            // Comparisons are strict, so a point exactly on an edge is not a full match.
            if (point.X > region.Left && point.X < region.Right && point.Y > region.Top && point.Y < region.Bottom)
            {
                return DockMatch.FullMatch;
            }

            // Example: region Left 0, Right 50, Tolerance 50: X 80 is a ToleranceMatch, X 120 is
            // NoMatch.
            if (point.X > region.Left - Tolerance && point.X < region.Right + Tolerance && point.Y > region.Top - Tolerance && point.Y < region.Bottom + Tolerance)
            {
                return DockMatch.ToleranceMatch;
            }

            return DockMatch.NoMatch;
        }

        public DockMatch IsDockingWindowInDockingRegion(IDockableWindow window, DockingRegion region)
        {
            Point point = new Point(window.DockingAreaLeft + window.DockingAreaWidth / 2d, window.DockingAreaTop + window.DockingAreaHeight / 2d);
            return IsPointInDockingRegion(point, region);
        }
    }
}
