using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace TalraLio.Client.Forms.Helpers
{
    /// <summary>
    /// Holds the one drag preview of the form designer: a picture of the field being dragged that
    /// follows the pointer. Setting DragAdorner (to null or another adorner) takes the previous
    /// preview off the screen.
    /// </summary>
    public static class DragDropHelper
    {
        private static DragAdorner _dragAdorner;

        public static DragAdorner DragAdorner
        {
            get { return _dragAdorner; }
            set
            {
                if (_dragAdorner != null && !ReferenceEquals(_dragAdorner, value))
                {
                    _dragAdorner.Detach();
                }

                _dragAdorner = value;
            }
        }

        /// <summary>
        /// Starts a preview of the dragged element over the content of its window (or over the
        /// element itself when it has no window or adorner layer there).
        /// </summary>
        public static void CreateDragAdorner(UIElement draggedElement)
        {
            if (draggedElement == null)
            {
                return;
            }

            var window = Window.GetWindow(draggedElement);
            var host = window?.Content as UIElement ?? draggedElement;
            var layer = AdornerLayer.GetAdornerLayer(host);
            if (layer == null)
            {
                host = draggedElement;
                layer = AdornerLayer.GetAdornerLayer(host);
            }

            if (layer == null)
            {
                return;
            }

            var adorner = new DragAdorner(host, draggedElement, layer);
            layer.Add(adorner);
            DragAdorner = adorner;
        }
    }

    /// <summary>
    /// Draws a half-transparent copy of the dragged element with its top left corner at
    /// MousePosition (relative to the adorned element).
    /// </summary>
    public class DragAdorner : Adorner
    {
        private readonly UIElement _draggedElement;
        private readonly AdornerLayer _layer;
        private Point _mousePosition;

        public DragAdorner(UIElement adornedElement, UIElement draggedElement, AdornerLayer layer)
            : base(adornedElement)
        {
            _draggedElement = draggedElement;
            _layer = layer;
            IsHitTestVisible = false;
        }

        public Point MousePosition
        {
            get { return _mousePosition; }
            set
            {
                _mousePosition = value;
                InvalidateVisual();
            }
        }

        internal void Detach()
        {
            _layer?.Remove(this);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var size = _draggedElement.RenderSize;
            var brush = new VisualBrush(_draggedElement) { Opacity = 0.7, Stretch = Stretch.None };
            drawingContext.DrawRectangle(brush, null, new Rect(_mousePosition, size));
        }
    }
}
