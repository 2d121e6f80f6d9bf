/*
 * Builds four docking strips per screen from the screen wrapper's geometry and keeps them in one
 * list that the listener scans. The list is cleared and refilled on construction, on Initialise
 * and on SetMargin, so callers must reread DockingRegions rather than hold regions from an older
 * build. _margin sets each strip's thickness and the insets of the side strips.
 */
using System.Collections.Generic;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Now.Module.DockingModule.Interfaces;

namespace TalraLio.Now.Module.DockingModule
{
    public class DockingRegionProvider : IDockingRegionProvider
    {
        private readonly IScreenWrapper _screenWrapper;
        private int _margin;

        /// <summary>
        /// The list instance never changes, only its contents. Per screen the order is top, left,
        /// right, bottom, which decides which region wins when a window lies in two overlapping
        /// strips.
        /// </summary>
        public List<DockingRegion> DockingRegions { get; private set; }

        public DockingRegionProvider(IScreenWrapper screenWrapper)
        {
            _screenWrapper = screenWrapper;
            DockingRegions = new List<DockingRegion>();
            // Default thickness until SetMargin is called; the listener sets 50.
            _margin = 60;
            SetDockingRegions();
        }

        public void Initialise()
        {
            SetDockingRegions();
        }

        public void SetMargin(int margin)
        {
            _margin = margin;
            SetDockingRegions();
        }

        private void SetDockingRegions()
        {
            DockingRegions.Clear();
            // With zero screens the list stays empty and no window is ever docked.
            for (int i = 0; i < _screenWrapper.NumberOfScreens; i++)
            {
                DockingRegions.Add(CreateTopRegionFromScreen(i));
                DockingRegions.Add(CreateLeftRegionFromScreen(i));
                DockingRegions.Add(CreateRightRegionFromScreen(i));
                DockingRegions.Add(CreateBottomDockingRegion(i));
            }
        }

        private DockingRegion CreateBottomDockingRegion(int screenIndex)
        {
            // Twice the margin tall, ending at the screen's bottom edge. Example: screen top 0,
            // height 1080, margin 50 gives Top 980, Bottom 1080.
            return new DockingRegion
            {
                Behaviour = DockingBehaviour.Bottom,
                Top = _screenWrapper.TopPositionOfScreen(screenIndex) + _screenWrapper.HeightOfScreen(screenIndex) - 2 * _margin,
                Bottom = _screenWrapper.TopPositionOfScreen(screenIndex) + _screenWrapper.HeightOfScreen(screenIndex),
                Left = _screenWrapper.LeftPositionOfScreen(screenIndex),
                Right = _screenWrapper.LeftPositionOfScreen(screenIndex) + _screenWrapper.WidthOfScreen(screenIndex)
            };
        }

        private DockingRegion CreateLeftRegionFromScreen(int screenIndex)
        {
            // One margin wide from the screen's left edge and inset by the margin at top and
            // bottom, so it does not overlap the top strip; it does overlap the upper half of the
            // taller bottom strip.
            return new DockingRegion
                                {
                                    Behaviour = DockingBehaviour.Left,
                                    Left = _screenWrapper.LeftPositionOfScreen(screenIndex),
                                    Right = _screenWrapper.LeftPositionOfScreen(screenIndex) + _margin,
                                    Top = _screenWrapper.TopPositionOfScreen(screenIndex) + _margin,
                                    Bottom = _screenWrapper.HeightOfScreen(screenIndex) + _screenWrapper.TopPositionOfScreen(screenIndex) - _margin
                                };
        }

        private DockingRegion CreateRightRegionFromScreen(int screenIndex)
        {
            // Mirror of the left strip against the screen's right edge.
            return new DockingRegion
                                {
                                    Behaviour = DockingBehaviour.Right,
                                    Left = _screenWrapper.LeftPositionOfScreen(screenIndex) + _screenWrapper.WidthOfScreen(screenIndex) - _margin,
                                    Right = _screenWrapper.LeftPositionOfScreen(screenIndex) + _screenWrapper.WidthOfScreen(screenIndex),
                                    Top = _screenWrapper.TopPositionOfScreen(screenIndex) + _margin,
                                    Bottom = _screenWrapper.HeightOfScreen(screenIndex) + _screenWrapper.TopPositionOfScreen(screenIndex) - _margin
                                };
        }

        private DockingRegion CreateTopRegionFromScreen(int screenIndex)
        {
            // One margin tall across the full screen width.
            return new DockingRegion
                                {
                                    Behaviour = DockingBehaviour.Top,
                                    Left = _screenWrapper.LeftPositionOfScreen(screenIndex),
                                    Right = _screenWrapper.LeftPositionOfScreen(screenIndex) + _screenWrapper.WidthOfScreen(screenIndex),
                                    Top = _screenWrapper.TopPositionOfScreen(screenIndex),
                                    Bottom = _screenWrapper.TopPositionOfScreen(screenIndex) + _margin
                                };
        }
    }
}
