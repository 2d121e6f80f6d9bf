/*
 * Grades a point or a dockable window's docking area against a docking region, with an adjustable
 * tolerance band around it.
 */
using System.Windows;
using TalraLio.Now.Infrastructure.Interfaces;

namespace TalraLio.Now.Module.DockingModule.Interfaces
{
    public interface IDockingDetector
    {
        DockMatch IsPointInDockingRegion(Point point, DockingRegion region);

        DockMatch IsDockingWindowInDockingRegion(IDockableWindow window, DockingRegion region);

        int Tolerance { get; set; }
    }
}
