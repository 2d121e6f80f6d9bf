/*
 * A Slider that, while the mouse moves over it, publishes the time under the pointer as
 * MouseOverValue and moves an optional tip element to follow. Over the thumb it reports the
 * current Value; elsewhere it converts the pointer position through the track. Either way the
 * value is floored and multiplied by 100 to give milliseconds, so one slider unit is a tenth of a
 * second. The template parts are looked up in OnApplyTemplate, and the mouse handler uses the
 * thumb and track without null checks.
 */
using TalraLio.Client.Common.Infrastructure.Helpers;
using DevExpress.Xpf.Core;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace TalraLio.Client.Common.Infrastructure.Controls
{
    [TemplatePart(Name = "PART_TipElement", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "PART_Thumb", Type = typeof(Thumb))]
    [TemplatePart(Name = "PART_Track", Type = typeof(Track))]
    public class RecorderTimelineSlider : Slider
    {
        public static readonly DependencyProperty IsInsertModeEnabledProperty =
            DependencyProperty.Register(nameof(IsInsertModeEnabled), typeof(bool), typeof(RecorderTimelineSlider), new PropertyMetadata(false));

        public static readonly DependencyProperty MouseOverValueProperty = 
            DependencyProperty.Register(nameof(MouseOverValue), typeof(TimeSpan), typeof(RecorderTimelineSlider), new PropertyMetadata(default(TimeSpan)));

        private FrameworkElement _tipBorder;
        private Thumb _thumb;
        private Track _track;

        public RecorderTimelineSlider()
        {
            MouseMove += OnMouseMove;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The tip element is optional, and every use of it below checks for null.
            _tipBorder = Template.FindName("PART_TipElement", this) as FrameworkElement;
            _track = Template.FindName("PART_Track", this) as Track;
            // A template without its own PART_Thumb (such as the plain Slider's) has the thumb in the track.
            _thumb = Template.FindName("PART_Thumb", this) as Thumb ?? _track?.Thumb;
        }

        private void OnMouseMove(object sender, MouseEventArgs mouseEventArgs)
        {
            var mousePosition = mouseEventArgs.GetPosition(this).X;
            if (_thumb.IsMouseOver)
            {
                // Example: Value 12.7 floors to 12, giving 1200 ms.
                var visibleValue = Math.Floor(Value) * 100d;
                SetValue(MouseOverValueProperty, TimeSpan.FromMilliseconds(visibleValue));
                if (_tipBorder != null)
                {
                    // Lines up the tip's centre with the thumb's centre; Canvas.Left only takes
                    // effect when the tip's parent is a Canvas.
                    _tipBorder.SetValue(Canvas.LeftProperty, _thumb.GetPosition().X + _thumb.ActualWidth / 2 - _tipBorder.ActualWidth / 2);
                }
            }
            else
            {
                var mouseTrackPosition = mouseEventArgs.MouseDevice.GetPosition(_track);
                // ValueFromPoint maps the pointer, in track coordinates, to a slider value within
                // the track's range.
                var visibleValue = Math.Floor(_track.ValueFromPoint(mouseTrackPosition)) * 100d;
                SetValue(MouseOverValueProperty, TimeSpan.FromMilliseconds(visibleValue));
                if (_tipBorder != null)
                {
                    // The tip moves only while the pointer is strictly inside the slider's width;
                    // at or beyond either edge it keeps its last place, though MouseOverValue
                    // still updates.
                    if (mousePosition > 0 && mousePosition < ActualWidth)
                    {
                        _tipBorder.SetValue(Canvas.LeftProperty, mousePosition - (_tipBorder.ActualWidth / 2.0));
                    }
                }
            }
        }

        public bool IsInsertModeEnabled
        {
            get => (bool)GetValue(IsInsertModeEnabledProperty);
            set => SetValue(IsInsertModeEnabledProperty, value);
        }

        public TimeSpan MouseOverValue
        {
            get => (TimeSpan)GetValue(MouseOverValueProperty);
            set => SetValue(MouseOverValueProperty, value);
        }
    }
}
