/*
 * A templated control that shows the current value of an attached DevExpress RangeBaseEdit as a
 * floating label. Setting AttachedEditor, or the tip loading, hooks the editor's mouse-enter,
 * mouse-leave and value-change events, which show or hide the tip and rewrite the text of the
 * PART_Display TextBlock. Changes to that text, or to the tip's own size, then move the tip
 * horizontally through Canvas.Left so it sits over the value's position on the editor. Unloading
 * detaches the editor events and Loaded attaches them again, and every handler works on the editor
 * stored in _rangeBaseEdit.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;
using DevExpress.Xpf.Editors;

namespace TalraLio.Client.Common.UI.Slider
{
    [TemplatePart(Name = "PART_Display", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_Pointer", Type = typeof(Polygon))]
    [TemplatePart(Name = "PART_Border", Type = typeof(Border))]
    public class HoverTip : Control
    {
        private Border _border;
        private TextBlock _display;
        private Polygon _pointer;
        /// <summary>
        /// The editor whose events are currently hooked; RegisterBaseEdit sets it, and SetValue,
        /// SetPosition and UnregisterBaseEdit read it.
        /// </summary>
        private RangeBaseEdit _rangeBaseEdit;

        /// <summary>
        /// Optional converter applied to the rounded value before it is displayed; when it is null,
        /// the number is shown formatted with the current culture.
        /// </summary>
        public static readonly DependencyProperty ValueConverterProperty =
            DependencyProperty.Register("ValueConverter", typeof (IValueConverter), typeof (HoverTip),
                                        new PropertyMetadata(default(IValueConverter)));

        public static readonly DependencyProperty AttachedEditorProperty =
            DependencyProperty.Register("AttachedEditor", typeof (RangeBaseEdit), typeof (HoverTip),
                                        new PropertyMetadata(default(RangeBaseEdit),PropertyChangedCallback));

        static HoverTip()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HoverTip), new FrameworkPropertyMetadata(typeof(HoverTip)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Unregistering first removes the text-change hook from any earlier PART_Display
            // before the parts are looked up again; registering afterwards attaches the hook to
            // the new part.
            if (AttachedEditor != null)
            {
                UnregisterBaseEdit();
            }

            _display = Template.FindName("PART_Display", this) as TextBlock;
            _pointer = Template.FindName("PART_Pointer", this) as Polygon;
            _border = Template.FindName("PART_Border", this) as Border;

            if (AttachedEditor != null)
            {
                RegisterBaseEdit(AttachedEditor);
            }

            // The tip stays hidden until the mouse enters the editor.
            Visibility = Visibility.Collapsed;          
        }

        public IValueConverter ValueConverter
        {
            get { return (IValueConverter)GetValue(ValueConverterProperty); }
            set { SetValue(ValueConverterProperty, value); }
        }

        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var hoverTip = dependencyObject as HoverTip;

            if(hoverTip != null)
            {
                // Loaded is removed before it is added, so repeated editor changes leave only one
                // Loaded subscription.
                hoverTip.Unloaded += HoverTip_Unloaded;
                hoverTip.Loaded -= HoverTip_Loaded;
                hoverTip.Loaded += HoverTip_Loaded;

                var oldEditor = args.OldValue as RangeBaseEdit;
                var newEditor = args.NewValue as RangeBaseEdit;

                // Detaches from whatever _rangeBaseEdit holds, which RegisterBaseEdit set from the
                // old value.
                if(oldEditor!=null)
                {
                    hoverTip.UnregisterBaseEdit();
                }

                if(newEditor != null)
                {
                    hoverTip.RegisterBaseEdit(newEditor);
                }
            }
        }

        /// <summary>
        /// Drops the editor hooks and this handler itself; HoverTip_Loaded restores both if the tip
        /// is loaded again.
        /// </summary>
        private static void HoverTip_Unloaded(object sender, RoutedEventArgs e)
        {
            var hoverTip = sender as HoverTip;

            if (hoverTip != null)
            {
                hoverTip.UnregisterBaseEdit();
                hoverTip.Unloaded -= HoverTip_Unloaded;                
            }
        }

        private static void HoverTip_Loaded(object sender, RoutedEventArgs e)
        {
            var hoverTip = sender as HoverTip;

            if (hoverTip != null && hoverTip.AttachedEditor != null)
            {
                // Unregistering before registering keeps the editor subscriptions from doubling
                // when the tip loads again while the editor is still hooked.
                hoverTip.UnregisterBaseEdit();
                hoverTip.RegisterBaseEdit(hoverTip.AttachedEditor);
                hoverTip.Unloaded -= HoverTip_Unloaded;
                hoverTip.Unloaded += HoverTip_Unloaded;
            }
        }

        /// <summary>
        /// Only the last editor passed in is remembered, so a caller should unregister before
        /// registering a different editor.
        /// </summary>
        public void RegisterBaseEdit(RangeBaseEdit edit)
        {
            _rangeBaseEdit = edit;
            edit.MouseEnter += OnMouseEnter;
            edit.MouseLeave += OnMouseLeave;
            edit.EditValueChanged += EditOnEditValueChanged;

            var sizeChangedRegistration = DependencyPropertyDescriptor.FromProperty(TextBlock.TextProperty,
                                                                                    typeof (TextBlock));
            // Only wired once the template is applied; OnApplyTemplate registers again when the
            // editor was set first.
            if((sizeChangedRegistration != null) && _display!=null )
            {
                // Repositions the tip whenever the displayed text changes, because new text can
                // change the tip's width and so the offset that centres it.
                sizeChangedRegistration.AddValueChanged(_display,SetPosition);
            }

            SizeChanged += SetPosition;
        }

        /// <summary>
        /// Requires RegisterBaseEdit to have run first, since it detaches from _rangeBaseEdit
        /// directly.
        /// </summary>
        public void UnregisterBaseEdit()
        {
            _rangeBaseEdit.MouseEnter -= OnMouseEnter;
            _rangeBaseEdit.MouseLeave -= OnMouseLeave;
            _rangeBaseEdit.EditValueChanged -= EditOnEditValueChanged;

            var sizeChangedRegistration = DependencyPropertyDescriptor.FromProperty(TextBlock.TextProperty,
                                                                                    typeof (TextBlock));
            if ((sizeChangedRegistration != null) && _display != null)
            {
                sizeChangedRegistration.RemoveValueChanged(_display, SetPosition);
            }

            SizeChanged -= SetPosition;
        }

        private void SetPosition(object sender, EventArgs e)
        {
            SetPosition();
        }

        private void SetPosition(object sender, SizeChangedEventArgs e)
        {
            SetPosition();
        }

        private void EditOnEditValueChanged(object sender, EditValueChangedEventArgs editValueChangedEventArgs)
        {
            SetValue();
        }

        private void SetValue()
        {
            if(_rangeBaseEdit!=null && _display != null)
            {
                // Rounded to two decimal places before display or conversion, so 3.14159 shows as
                // 3.14.
                var val = Math.Round(_rangeBaseEdit.Value, 2);

                var converter = GetValue(ValueConverterProperty) as IValueConverter;

                if (converter != null && _display != null)
                {
                    // The converter receives the rounded double, the target type string and no
                    // parameter, and the ToString of its result is what gets displayed.
                    _display.Text = converter.Convert(val, typeof(string), null, CultureInfo.CurrentCulture).ToString();

                    return;
                }

                _display.Text = val.ToString(CultureInfo.CurrentCulture);
            }
        }

        private void SetPosition()
        {
            if (_rangeBaseEdit != null)
            {
                //Get base edit width, subtract 20 as thats the non value display area then devide by range to get ratio of current pos.
                var baseEditWidth = _rangeBaseEdit.ActualWidth - BaseMargin;
                var valueRange = _rangeBaseEdit.Maximum - _rangeBaseEdit.Minimum;
                // The fraction of the range covered, multiplied by the usable width: for an editor
                // 220 wide with Minimum 0, Maximum 100 and Value 25, this gives 0.25 × 200 = 50.
                var hoverPosition = ((_rangeBaseEdit.Value - _rangeBaseEdit.Minimum)/(valueRange))*baseEditWidth;

                var start = 10;

                // Centres the tip over that point, then shifts it by the 10-pixel start plus half
                // a pixel: a tip 40 wide gives 50 − 20 + 10 + 0.5 = 40.5. Canvas.Left only takes
                // effect when the tip's parent is a Canvas.
                SetValue(Canvas.LeftProperty, hoverPosition - (ActualWidth)/2 + start + .5);
            }
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Horizontal space in the editor that values don't occupy; SetPosition subtracts it from
        /// the editor's ActualWidth.
        /// </summary>
        private const int BaseMargin = 20;
        private void OnMouseEnter(object sender, MouseEventArgs mouseEventArgs)
        {
            // Showing the tip can change its size, which SizeChanged turns into a SetPosition
            // call; new text from SetValue does the same through the text hook.
            Visibility = Visibility.Visible;
            
            SetValue();
        }

        public RangeBaseEdit AttachedEditor
        {
            get { return (RangeBaseEdit)GetValue(AttachedEditorProperty); }
            set { SetValue(AttachedEditorProperty, value); }
        }
    }
}
