// Stand-in for DevExpress 19.2 editors (DevExpress.Xpf.Editors, DevExpress.Xpf.Editors.Popups.Calendar,
// DevExpress.Xpf.Editors.Settings): plain WPF editors, each a Control whose template holds the nearest WPF control
// bound two-way to EditValue.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using DevExpress.Utils.Localization;

namespace DevExpress.Xpf.Editors
{
    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        public EditValueChangedEventArgs(object oldValue, object newValue) : base(BaseEdit.EditValueChangedEvent) { OldValue = oldValue; NewValue = newValue; }
        public object OldValue { get; }
        public object NewValue { get; }
    }

    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);

    public enum MaskType { None, Simple, Regular, RegEx, Numeric, DateTime, DateTimeAdvancingCaret, TimeSpan }

    public enum EditorStringId { FilterControlNullText, OK, Cancel, Clear }

    public class EditorLocalizer : XtraLocalizer<EditorStringId> { }

    public abstract class BaseEdit : Control
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
            "EditValue", typeof(object), typeof(BaseEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((BaseEdit)d).OnEditValueChanged(e.OldValue, e.NewValue)));
        /// <summary>
        /// IsReadOnly is stored but never passed to the inner control, so the text stays editable
        /// here, unlike DevExpress, where a read-only editor takes no input.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(BaseEdit), new PropertyMetadata(false));
        public static readonly DependencyProperty DisplayFormatStringProperty = DependencyProperty.Register("DisplayFormatString", typeof(string), typeof(BaseEdit), new PropertyMetadata(null));
        /// <summary>
        /// DisplayTextConverter is stored and never applied to the shown text in this stub, unlike
        /// DevExpress, which passes the display text through it.
        /// </summary>
        public static readonly DependencyProperty DisplayTextConverterProperty = DependencyProperty.Register("DisplayTextConverter", typeof(IValueConverter), typeof(BaseEdit), new PropertyMetadata(null));
        public static readonly RoutedEvent EditValueChangedEvent = EventManager.RegisterRoutedEvent(
            "EditValueChanged", RoutingStrategy.Direct, typeof(EditValueChangedEventHandler), typeof(BaseEdit));

        public object EditValue { get => GetValue(EditValueProperty); set => SetValue(EditValueProperty, value); }
        public bool IsReadOnly { get => (bool)GetValue(IsReadOnlyProperty); set => SetValue(IsReadOnlyProperty, value); }
        public string DisplayFormatString { get => (string)GetValue(DisplayFormatStringProperty); set => SetValue(DisplayFormatStringProperty, value); }
        public IValueConverter DisplayTextConverter { get => (IValueConverter)GetValue(DisplayTextConverterProperty); set => SetValue(DisplayTextConverterProperty, value); }

        public event EditValueChangedEventHandler EditValueChanged
        {
            add => AddHandler(EditValueChangedEvent, value);
            remove => RemoveHandler(EditValueChangedEvent, value);
        }

        protected virtual void OnEditValueChanged(object oldValue, object newValue) =>
            RaiseEvent(new EditValueChangedEventArgs(oldValue, newValue));

        /// <summary>A template holding one inner control whose property is bound two-way to this editor's property.</summary>
        protected static ControlTemplate InnerTemplate(Type ownerType, Type innerType, DependencyProperty innerProperty, string path, string name = "PART_Editor")
        {
            var inner = new FrameworkElementFactory(innerType, name);
            inner.SetBinding(innerProperty, new Binding(path) { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            return new ControlTemplate(ownerType) { VisualTree = inner };
        }
    }

    public class TextEditBase : BaseEdit
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(TextEditBase), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => { var t = (TextEditBase)d; if (!t._showingEditValue && !Equals(t.EditValue?.ToString() ?? string.Empty, e.NewValue)) t.EditValue = e.NewValue; }));
        /// <summary>
        /// MaskType and Mask are only stored: typing is not checked against any mask in this stub,
        /// unlike DevExpress, which enforces the mask as the user types.
        /// </summary>
        public static readonly DependencyProperty MaskTypeProperty = DependencyProperty.Register("MaskType", typeof(MaskType), typeof(TextEditBase), new PropertyMetadata(MaskType.None));
        public static readonly DependencyProperty MaskProperty = DependencyProperty.Register("Mask", typeof(string), typeof(TextEditBase), new PropertyMetadata(null));
        /// <summary>
        /// NullText is never shown here, so an editor without a value stays blank, unlike
        /// DevExpress, which shows NullText in that case.
        /// </summary>
        public static readonly DependencyProperty NullTextProperty = DependencyProperty.Register("NullText", typeof(string), typeof(TextEditBase), new PropertyMetadata(null));
        /// <summary>
        /// MaxLength is not passed to the TextBox, so input has no length limit in this stub,
        /// unlike DevExpress, where a positive MaxLength caps the text.
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty = DependencyProperty.Register("MaxLength", typeof(int), typeof(TextEditBase), new PropertyMetadata(0));

        private bool _showingEditValue;

        public TextEditBase() { Template = InnerTemplate(GetType(), typeof(TextBox), TextBox.TextProperty, nameof(Text)); }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public MaskType MaskType { get => (MaskType)GetValue(MaskTypeProperty); set => SetValue(MaskTypeProperty, value); }
        public string Mask { get => (string)GetValue(MaskProperty); set => SetValue(MaskProperty, value); }
        public string NullText { get => (string)GetValue(NullTextProperty); set => SetValue(NullTextProperty, value); }
        public int MaxLength { get => (int)GetValue(MaxLengthProperty); set => SetValue(MaxLengthProperty, value); }

        protected TextBox EditBox => GetTemplateChild("PART_Editor") as TextBox;

        public int SelectionStart { get => EditBox?.SelectionStart ?? 0; set { if (EditBox != null) EditBox.SelectionStart = value; } }
        public int SelectionLength { get => EditBox?.SelectionLength ?? 0; set { if (EditBox != null) EditBox.SelectionLength = value; } }
        public void SelectAll() => EditBox?.SelectAll();

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            var text = newValue == null ? string.Empty
                : DisplayFormatString != null && newValue is IFormattable f ? string.Format(DisplayFormatString.Contains("{") ? DisplayFormatString : "{0:" + DisplayFormatString + "}", f)
                : newValue.ToString();
            _showingEditValue = true;
            try { if (Text != text) Text = text; }
            finally { _showingEditValue = false; }
            base.OnEditValueChanged(oldValue, newValue);
        }
    }

    public class TextEdit : TextEditBase { }

    public enum GlyphKind { None, User, Cancel, Apply, Edit, Search, Regular, Down, Up, Plus, Minus, Undo, Redo, Refresh, Right, Left, First, Last, Prev, Next, NextPage, PrevPage, Clear }

    public abstract class ButtonInfoBase : FrameworkContentElement { }

    /// <summary>A button of a ButtonEdit: shown beside the text box, raising Click.</summary>
    public class ButtonInfo : ButtonInfoBase
    {
        public static readonly DependencyProperty GlyphKindProperty = DependencyProperty.Register("GlyphKind", typeof(GlyphKind), typeof(ButtonInfo), new PropertyMetadata(GlyphKind.Regular));
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(System.Windows.Input.ICommand), typeof(ButtonInfo), new PropertyMetadata(null));
        public GlyphKind GlyphKind { get => (GlyphKind)GetValue(GlyphKindProperty); set => SetValue(GlyphKindProperty, value); }
        public System.Windows.Input.ICommand Command { get => (System.Windows.Input.ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public event RoutedEventHandler Click;

        internal void RaiseClick(object source)
        {
            Click?.Invoke(this, new RoutedEventArgs(ButtonBase.ClickEvent, this));
            if (Command != null && Command.CanExecute(null)) Command.Execute(null);
        }
    }

    public class ButtonEdit : TextEdit
    {
        /// <summary>
        /// A true AllowDefaultButton adds nothing here, and only the items of Buttons are shown,
        /// unlike DevExpress, which then adds its own default button.
        /// </summary>
        public static readonly DependencyProperty AllowDefaultButtonProperty = DependencyProperty.Register("AllowDefaultButton", typeof(bool), typeof(ButtonEdit), new PropertyMetadata(true));

        public ButtonEdit()
        {
            var dock = new FrameworkElementFactory(typeof(DockPanel));
            var buttons = new FrameworkElementFactory(typeof(ItemsControl), "PART_Buttons");
            buttons.SetValue(DockPanel.DockProperty, Dock.Right);
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            buttons.SetValue(ItemsControl.ItemsPanelProperty, new ItemsPanelTemplate(panel));
            var box = new FrameworkElementFactory(typeof(TextBox), "PART_Editor");
            box.SetBinding(TextBox.TextProperty, new Binding(nameof(Text)) { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            dock.AppendChild(buttons);
            dock.AppendChild(box);
            Template = new ControlTemplate(typeof(ButtonEdit)) { VisualTree = dock };
            Buttons.CollectionChanged += (s, e) => FillButtons();
        }

        public bool AllowDefaultButton { get => (bool)GetValue(AllowDefaultButtonProperty); set => SetValue(AllowDefaultButtonProperty, value); }
        public ObservableCollection<ButtonInfoBase> Buttons { get; } = new ObservableCollection<ButtonInfoBase>();

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            FillButtons();
        }

        private void FillButtons()
        {
            if (!(GetTemplateChild("PART_Buttons") is ItemsControl host)) return;
            host.Items.Clear();
            foreach (var info in Buttons)
            {
                // The button shows the GlyphKind name as text ("..." for a ButtonInfoBase that is
                // not a ButtonInfo), unlike DevExpress, which draws a glyph.
                var button = new Button { Content = (info as ButtonInfo)?.GlyphKind.ToString() ?? "..." };
                button.Click += (s, e) => (info as ButtonInfo)?.RaiseClick(this);
                host.Items.Add(button);
            }
        }
    }

    public class PasswordBoxEdit : TextEditBase
    {
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register(
            "Password", typeof(string), typeof(PasswordBoxEdit), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => { var p = (PasswordBoxEdit)d; if (p.Box != null && p.Box.Password != (string)e.NewValue) p.Box.Password = (string)e.NewValue; p.EditValue = e.NewValue; }));

        public PasswordBoxEdit() { Template = new ControlTemplate(typeof(PasswordBoxEdit)) { VisualTree = new FrameworkElementFactory(typeof(PasswordBox), "PART_Editor") }; }

        private PasswordBox Box => GetTemplateChild("PART_Editor") as PasswordBox;
        public string Password { get => (string)GetValue(PasswordProperty); set => SetValue(PasswordProperty, value); }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (Box == null) return;
            Box.Password = Password ?? string.Empty;
            Box.PasswordChanged += (s, e) => Password = Box.Password;
        }
    }

    public class RangeBaseEdit : BaseEdit
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double), typeof(RangeBaseEdit), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => { var r = (RangeBaseEdit)d; if (!Equals(r.EditValue, e.NewValue)) r.EditValue = e.NewValue; }));
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(RangeBaseEdit), new PropertyMetadata(0d));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(RangeBaseEdit), new PropertyMetadata(10d));
        public static readonly DependencyProperty SmallStepProperty = DependencyProperty.Register("SmallStep", typeof(double), typeof(RangeBaseEdit), new PropertyMetadata(1d));
        public static readonly DependencyProperty LargeStepProperty = DependencyProperty.Register("LargeStep", typeof(double), typeof(RangeBaseEdit), new PropertyMetadata(5d));

        public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public double Minimum { get => (double)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }
        public double Maximum { get => (double)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }
        public double SmallStep { get => (double)GetValue(SmallStepProperty); set => SetValue(SmallStepProperty, value); }
        public double LargeStep { get => (double)GetValue(LargeStepProperty); set => SetValue(LargeStepProperty, value); }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            if (newValue != null)
            {
                var v = Convert.ToDouble(newValue);
                if (Value != v) Value = v;
            }
            base.OnEditValueChanged(oldValue, newValue);
        }
    }

    /// <summary>A slider editor.</summary>
    public class TrackBarEdit : RangeBaseEdit
    {
        public TrackBarEdit()
        {
            var slider = new FrameworkElementFactory(typeof(Slider), "PART_Editor");
            foreach (var (p, path) in new[] { (RangeBase.ValueProperty, nameof(Value)), (RangeBase.MinimumProperty, nameof(Minimum)), (RangeBase.MaximumProperty, nameof(Maximum)), (RangeBase.SmallChangeProperty, nameof(SmallStep)), (RangeBase.LargeChangeProperty, nameof(LargeStep)) })
                slider.SetBinding(p, new Binding(path) { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay });
            Template = new ControlTemplate(typeof(TrackBarEdit)) { VisualTree = slider };
        }
    }

    /// <summary>A drop-down list editor; EditValue is the selected item.</summary>
    public class ComboBoxEdit : BaseEdit
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(ComboBoxEdit), new PropertyMetadata(null));
        public static readonly DependencyProperty IsTextEditableProperty = DependencyProperty.Register("IsTextEditable", typeof(bool), typeof(ComboBoxEdit), new PropertyMetadata(true));
        public static readonly DependencyProperty DisplayMemberProperty = DependencyProperty.Register("DisplayMember", typeof(string), typeof(ComboBoxEdit), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(ComboBoxEdit), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public ComboBoxEdit()
        {
            var combo = new FrameworkElementFactory(typeof(ComboBox), "PART_Editor");
            combo.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(ItemsSource)) { RelativeSource = RelativeSource.TemplatedParent });
            combo.SetBinding(ComboBox.IsEditableProperty, new Binding(nameof(IsTextEditable)) { RelativeSource = RelativeSource.TemplatedParent });
            combo.SetBinding(ItemsControl.DisplayMemberPathProperty, new Binding(nameof(DisplayMember)) { RelativeSource = RelativeSource.TemplatedParent });
            combo.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(EditValue)) { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay });
            Template = new ControlTemplate(typeof(ComboBoxEdit)) { VisualTree = combo };
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public bool IsTextEditable { get => (bool)GetValue(IsTextEditableProperty); set => SetValue(IsTextEditableProperty, value); }
        public string DisplayMember { get => (string)GetValue(DisplayMemberProperty); set => SetValue(DisplayMemberProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            // SelectedItem only follows EditValue: setting SelectedItem directly changes neither
            // EditValue nor the shown selection here, unlike DevExpress, which keeps the two in
            // step.
            SelectedItem = newValue;
            base.OnEditValueChanged(oldValue, newValue);
        }
    }

    /// <summary>A check box editor.</summary>
    public class CheckEdit : CheckBox { }
}

namespace DevExpress.Xpf.Editors.Popups.Calendar
{
    /// <summary>A month calendar whose DateTime follows the selected date.</summary>
    public class DateEditCalendar : System.Windows.Controls.Calendar
    {
        public static readonly DependencyProperty DateTimeProperty = DependencyProperty.Register(
            "DateTime", typeof(DateTime), typeof(DateEditCalendar), new FrameworkPropertyMetadata(DateTime.Today, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => { var c = (DateEditCalendar)d; var date = ((DateTime)e.NewValue).Date; if (c.SelectedDate != date) { c.SelectedDate = date; c.DisplayDate = date; } }));

        public DateEditCalendar()
        {
            SelectedDatesChanged += (s, e) => { if (SelectedDate.HasValue && SelectedDate.Value != DateTime.Date) DateTime = SelectedDate.Value + DateTime.TimeOfDay; };
        }

        public DateTime DateTime { get => (DateTime)GetValue(DateTimeProperty); set => SetValue(DateTimeProperty, value); }
    }
}

namespace DevExpress.Xpf.Editors.Settings
{
    /// <summary>Editor settings a grid column uses to build its cell editors.</summary>
    public class BaseEditSettings : DependencyObject
    {
        /// <summary>The format the cells show their values in (a grid's text cells: their binding's StringFormat).</summary>
        public string DisplayFormat { get; set; }
    }
    public class TextEditSettings : BaseEditSettings { }
    public class DateEditSettings : TextEditSettings { }
}
