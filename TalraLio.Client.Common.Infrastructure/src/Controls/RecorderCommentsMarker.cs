/*
 * Draws comment markers on an audio timeline, each a vertical line under a triangular pin whose
 * apex points down, and lets the user select one by clicking its pin. Positions share
 * AudioLength's units and are scaled to pixels by (ActualWidth − 20) / AudioLength, then shifted
 * right by a 10-pixel indent. Changes to AudioLength, the selection, the position list or the
 * list's collection events invalidate the visual, and OnRender redraws every marker. Clicks are
 * hit-tested against the same triangles used for drawing, then update SelectedMarkerPosition and
 * run MarkerSelectedCommand.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using TalraLio.Client.Common.Infrastructure.Helpers;
using System.Windows.Controls;

namespace TalraLio.Client.Common.Infrastructure.Controls
{
    [ExcludeFromCodeCoverage]
    public class RecorderCommentsMarker : UserControl
    {
        #region Constants
        /// <summary>
        /// Every x gets the 10-pixel left indent, while the 20-pixel total is taken off the width.
        /// This leaves 10 pixels at each end, so pins at 0 and at AudioLength stay within the
        /// control.
        /// </summary>
        private const double ControlIndentLeft = 10;
        private const double ControlIndentBoth = 20;
        /// <summary>
        /// These starting values equal the non-Small branch of the MarkerSize setter, which
        /// replaces all five together.
        /// </summary>
        private int _pinXOffset = 9;
        private int _pinYOffset = 12;
        private int _lineYEnd = 20;
        private int _lineYStart = 2;
        /// <summary>
        /// MarkerSize is a plain CLR property, so changing it does not invalidate the visual; the
        /// new geometry appears on the next render.
        /// </summary>
        private MarkerSize _markerSize;
        private int _pointStart;

        private static readonly SolidColorBrush MarkerPinBrush = new SolidColorBrush(Color.FromRgb(197, 208, 217));
        private static readonly Pen MarkerLinePen = new Pen(Brushes.White, 1);
        private static readonly Pen TransparentPen = new Pen(Brushes.Transparent, 1);

        public static readonly DependencyProperty AudioLengthProperty =
            DependencyProperty.Register(nameof(AudioLength), typeof(double), typeof(RecorderCommentsMarker), new PropertyMetadata(0.0, OnAudioLengthChanged));

        /// <summary>
        /// No default value is given, so MarkerPositions starts null, which OnRender and the hit
        /// test both treat as no markers.
        /// </summary>
        public static readonly DependencyProperty MarkerPositionsProperty =
            DependencyProperty.Register(nameof(MarkerPositions), typeof(List<int>), typeof(RecorderCommentsMarker), new PropertyMetadata(OnMarkerPositionsPropertyChanged));

        /// <summary>
        /// Holds a marker's position value, not its index, and null means nothing is selected.
        /// </summary>
        public static readonly DependencyProperty SelectedMarkerPositionProperty =
            DependencyProperty.Register(nameof(SelectedMarkerPosition), typeof(int?), typeof(RecorderCommentsMarker), new PropertyMetadata(null, OnSelectedMarkerPositionChanged));

        public static readonly DependencyProperty MarkerSelectedCommandProperty =
            DependencyProperty.Register("MarkerSelectedCommand", typeof(ICommand), typeof(RecorderCommentsMarker));
        #endregion

        #region Properties

        public double AudioLength
        {
            get => (double)GetValue(AudioLengthProperty);
            set => SetValue(AudioLengthProperty, value);
        }

        public List<int> MarkerPositions
        {
            get => (List<int>)GetValue(MarkerPositionsProperty);
            set => SetValue(MarkerPositionsProperty, value);
        }

        public MarkerSize MarkerSize
        {
            get => _markerSize;
            set
            {
                _markerSize = value;

                if (_markerSize == MarkerSize.Small)
                {
                    _pinXOffset = 7;
                    _pinYOffset = 9;
                    _lineYEnd = 13;
                    _lineYStart = 6;
                    _pointStart = 4;
                }
                else
                {
                    _pinXOffset = 9;
                    _pinYOffset = 12;
                    _lineYEnd = 20;
                    _lineYStart = 2;
                    _pointStart = 0;
                }
            }
        }

        public int? SelectedMarkerPosition
        {
            get => (int?)GetValue(SelectedMarkerPositionProperty);
            set => SetValue(SelectedMarkerPositionProperty, value);
        }

        public ICommand MarkerSelectedCommand
        {
            get => (ICommand)GetValue(MarkerSelectedCommandProperty);
            set => SetValue(MarkerSelectedCommandProperty, value);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Pixels per unit of audio length. Example: ActualWidth 220 and AudioLength 100 give (220
        /// − 20) / 100 = 2, so a marker at 30 is drawn at x = 10 + 60 = 70.
        /// </summary>
        private double GetRatioOfWidthToAudioLength()
        {
            return (ActualWidth - ControlIndentBoth) / AudioLength;
        }

        /// <summary>
        /// A click on the already-selected pin, or anywhere off a pin, clears the selection and
        /// passes null to the command. A click on another pin selects it only if the command's
        /// CanExecute allows it.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            var mousePosition = e.GetPosition(this);

            var selectedMarkerIndex = FindMarkerPinFromPosition(mousePosition);

            // Compares an int with an int?, which is false while nothing is selected.
            if (selectedMarkerIndex != null && MarkerPositions[selectedMarkerIndex.Value] == SelectedMarkerPosition)
            {
                selectedMarkerIndex = null;
            }

            if (selectedMarkerIndex != null)
            {
                var selectedMarkerPosition = MarkerPositions[selectedMarkerIndex.Value];

                // CanExecute is asked only when a command is bound; without one the pin is selected.
                if (MarkerSelectedCommand?.CanExecute(selectedMarkerPosition) ?? true)
                {
                    SelectedMarkerPosition = selectedMarkerPosition;
                    MarkerSelectedCommand?.Execute(SelectedMarkerPosition);
                }
            }
            else
            {
                SelectedMarkerPosition = null;
                MarkerSelectedCommand?.Execute(SelectedMarkerPosition);
            }
            
            // Redraws even when the selection did not change, such as when CanExecute refused.
            // Marking the event handled keeps the mouse down from reaching parent elements.
            InvalidateVisual();
            e.Handled = true;
        }

        private void OnMarkersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            InvalidateVisual();
        }

        private static void OnSelectedMarkerPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as UIElement)?.InvalidateVisual();
        }

        private static void OnAudioLengthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as UIElement)?.InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // The negated >= tests also reject NaN, because every comparison with NaN is false.
            if (!(ActualWidth >= 0) || !(AudioLength >= 0) || MarkerPositions == null || MarkerPositions.Count == 0)
            {
                return;
            }

            var positionPerSecond = GetRatioOfWidthToAudioLength();

            // Unselected markers are drawn first, so the selected one, drawn last, sits on top
            // where pins overlap.
            DrawUnselectedMarkers(drawingContext, positionPerSecond);
            DrawSelectedMarker(drawingContext, positionPerSecond);
        }

        private int? FindMarkerPinFromPosition(Point mousePosition)
        {
            if (MarkerPositions == null)
            {
                return null;
            }

            var positionPerSecond = GetRatioOfWidthToAudioLength();

            // Searches from the last marker backwards, the reverse of drawing order, so where
            // unselected pins overlap, the one drawn on top is hit. It returns an index into
            // MarkerPositions.
            for (var i = MarkerPositions.Count - 1; i >= 0; i--)
            {
                var xPosition = positionPerSecond * MarkerPositions[i];

                var points = GetTrianglePoints(xPosition);

                if (IsPointInTriangle(mousePosition, points[0], points[1], points[2]))
                {
                    return i;
                }
            }

            return null;
        }

        private void DrawSelectedMarker(DrawingContext drawingContext, double positionPerSecond)
        {
            // A selection that is no longer in the list draws nothing.
            if (SelectedMarkerPosition != null && MarkerPositions.Any(x => x == SelectedMarkerPosition))
            {
                var selectedPosition = positionPerSecond * SelectedMarkerPosition.Value;

                DrawMarkerLine(drawingContext, selectedPosition, true);
                DrawMarkerPin(drawingContext, selectedPosition, true);
            }
        }

        private void DrawUnselectedMarkers(DrawingContext drawingContext, double positionPerSecond)
        {
            for (var i = 0; i < MarkerPositions.Count; i++)
            {
                // Every entry equal to the selected value is skipped, so duplicates of the
                // selected position are drawn only once, by DrawSelectedMarker.
                if (SelectedMarkerPosition == MarkerPositions[i])
                {
                    continue;
                }

                var currentPosition = positionPerSecond * MarkerPositions[i];

                DrawMarkerLine(drawingContext, currentPosition, false);
                DrawMarkerPin(drawingContext, currentPosition, false);
            }
        }

        private void DrawMarkerLine(DrawingContext dc, double xPosition, bool isSelected)
        {
            // The selected line gets a new 2-pixel pen in the control's Foreground, while
            // unselected lines share the 1-pixel white pen.
            var pen = isSelected ? new Pen(Foreground, 2) : MarkerLinePen;

            // x is truncated to int here and in GetTrianglePoints, so each line stays centred
            // under its pin's apex.
            dc.DrawLine(pen,
                new Point((int)(ControlIndentLeft + xPosition), _lineYStart),
                new Point((int)(ControlIndentLeft + xPosition), _lineYEnd));
        }

        private void DrawMarkerPin(DrawingContext dc, double xPosition, bool isSelected)
        {
            var brush = isSelected ? Foreground : MarkerPinBrush;
            var pen = isSelected ? TransparentPen : MarkerLinePen;
            var figure = DrawMarkerPinAtPosition(xPosition);

            dc.DrawGeometry(brush, pen, new PathGeometry { Figures = { figure } });
        }

        /// <summary>
        /// Moves the CollectionChanged subscription from the old list to the new one, so in-place
        /// changes redraw. Only a value that implements INotifyCollectionChanged gets it; with a
        /// plain List&lt;int&gt;, only assigning a new list redraws.
        /// </summary>
        private static void OnMarkerPositionsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is INotifyCollectionChanged oldObservableCollection)
            {
                oldObservableCollection.CollectionChanged -= ((RecorderCommentsMarker)d).OnMarkersCollectionChanged;
            }

            if (e.NewValue is INotifyCollectionChanged newObservableCollection)
            {
                newObservableCollection.CollectionChanged += ((RecorderCommentsMarker)d).OnMarkersCollectionChanged;
            }

            if (d is RecorderCommentsMarker marker)
            {
                marker.InvalidateVisual();
            }
        }

        private PathFigure DrawMarkerPinAtPosition(double position)
        {
            var points = GetTrianglePoints(position);

            // Both explicit edges are created unstroked, so the pen passed to DrawGeometry does
            // not draw them.
            var lineSegments = new[] { new LineSegment(points[1], false), new LineSegment(points[2], false) };

            return new PathFigure(points[0], lineSegments, true);
        }

        /// <summary>
        /// The apex sits at (10 + position, truncated; _pointStart), and the other corners are
        /// _pinXOffset to each side and _pinYOffset higher. Example, large size at position 60:
        /// (70, 0), (79, −12), (61, −12), so the pin rises above the control's top edge.
        /// </summary>
        private Point[] GetTrianglePoints(double position)
        {
            var point = new Point((int)(ControlIndentLeft + position), _pointStart);
            var newPoint1 = new Point(point.X + _pinXOffset, point.Y - _pinYOffset);
            var newPoint2 = new Point(point.X - _pinXOffset, point.Y - _pinYOffset);

            return new[] { point, newPoint1, newPoint2 };
        }

        /// <summary>
        /// The point counts as inside when all three edge tests have the same sign, whichever way
        /// the corners wind.
        /// </summary>
        private static bool IsPointInTriangle(Point point, Point vector1, Point vector2, Point vector3)
        {
            var isNegative1 = Sign(point, vector1, vector2) < 0;
            var isNegative2 = Sign(point, vector2, vector3) < 0;
            var isNegative3 = Sign(point, vector3, vector1) < 0;

            return isNegative1 == isNegative2 && isNegative2 == isNegative3;
        }

        /// <summary>
        /// Cross product of (point1 − point3) and (point2 − point3); its sign tells which side of
        /// the line through point2 and point3 point1 lies on.
        /// </summary>
        private static double Sign(Point point1, Point point2, Point point3)
        {
            return (point1.X - point3.X) * (point2.Y - point3.Y) - (point2.X - point3.X) * (point1.Y - point3.Y);
        }

        #endregion
    }
}
