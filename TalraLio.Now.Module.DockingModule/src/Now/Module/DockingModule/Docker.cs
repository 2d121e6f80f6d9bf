/*
 * Moves a dockable window against the edge given by a region's behaviour, changing only Top for
 * top and bottom regions and clamping Left into the region's width.
 */
using TalraLio.Now.Infrastructure.Interfaces;
using TalraLio.Now.Module.DockingModule.Interfaces;

namespace TalraLio.Now.Module.DockingModule
{
    public class Docker : IDocker
    {
        public void Dock(IDockableWindow window, IDockingRegion region)
        {
            if (region.Behaviour == DockingBehaviour.Left)
            {
                // Leaves only the docking area over the region. Example: Width 300,
                // DockingAreaWidth 20, region Left 0 gives Left -280, so the right 20 units stay
                // visible.
                window.Left = region.Left - (window.Width - window.DockingAreaWidth);
            }
            else if (region.Behaviour == DockingBehaviour.Right)
            {
                window.Left = region.Right - window.Width;
            }
            else if (region.Behaviour == DockingBehaviour.Top)
            {
                // The window's bottom ends DockingAreaHeight below the region's top.
                window.Top = region.Top - (window.Height - window.DockingAreaHeight);

                if (window.Left < region.Left)
                {
                    window.Left = region.Left - window.DockingAreaWidth;
                }

                if (window.Left + window.Width > region.Right)
                {
                    window.Left = region.Right - window.Width;
                }
            }
            else if (region.Behaviour == DockingBehaviour.Bottom)
            {
                window.Top = region.Bottom - (window.Height + window.DockingAreaHeight);

                if (window.Left < region.Left)
                {
                    window.Left = region.Left;
                }

                if (window.Left + window.Width > region.Right)
                {
                    window.Left = region.Right - window.Width;
                }
            }
        }
    }
}
