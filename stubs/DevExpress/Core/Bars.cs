// Stand-in for DevExpress 19.2 bars, ribbon, navigation bar, tile bar and flow layout (DevExpress.Xpf.Bars,
// DevExpress.Xpf.Ribbon, DevExpress.Xpf.NavBar, DevExpress.Xpf.Navigation, DevExpress.Xpf.LayoutControl): plain WPF
// items controls; merging copies one bar's or ribbon's items into another and takes them back on unmerge.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Bars
{
    /// <summary>A bar command shown as a plain WPF control.</summary>
    public abstract class BarItem : ContentControl
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(System.Windows.Input.ICommand), typeof(BarItem), new PropertyMetadata(null));
        public System.Windows.Input.ICommand Command { get => (System.Windows.Input.ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(BarItem), new PropertyMetadata(null));
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        /// <summary>Shows or hides the item (its Visibility).</summary>
        public static readonly new DependencyProperty IsVisibleProperty = DependencyProperty.Register("IsVisible", typeof(bool), typeof(BarItem),
            new PropertyMetadata(true, (d, e) => ((BarItem)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));
        public new bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
    }

    public class BarButtonItem : BarItem
    {
        /// <summary>
        /// Here each item draws itself as a Button and, as a WPF element, can sit in only one
        /// place. In DevExpress a bar item is not a visual and is shown through links, so one item
        /// can appear in several bars.
        /// </summary>
        public BarButtonItem()
        {
            var button = new FrameworkElementFactory(typeof(Button));
            button.SetValue(ContentControl.ContentProperty, new TemplateBindingExtension(ContentProperty));
            button.SetValue(ButtonBase.CommandProperty, new TemplateBindingExtension(CommandProperty));
            button.SetValue(ButtonBase.CommandParameterProperty, new TemplateBindingExtension(CommandParameterProperty));
            Template = new ControlTemplate(typeof(BarButtonItem)) { VisualTree = button };
        }
    }

    public class BarCheckItem : BarItem
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool?), typeof(BarCheckItem),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public BarCheckItem()
        {
            var toggle = new FrameworkElementFactory(typeof(ToggleButton));
            toggle.SetValue(ContentControl.ContentProperty, new TemplateBindingExtension(ContentProperty));
            // A click sets IsChecked as a current value (before the command runs), so a binding on IsChecked stays in place.
            toggle.SetBinding(ToggleButton.IsCheckedProperty, new System.Windows.Data.Binding(nameof(IsChecked)) { RelativeSource = System.Windows.Data.RelativeSource.TemplatedParent, Mode = System.Windows.Data.BindingMode.OneWay });
            toggle.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) => SetCurrentValue(IsCheckedProperty, ((ToggleButton)s).IsChecked)));
            toggle.SetValue(ButtonBase.CommandProperty, new TemplateBindingExtension(CommandProperty));
            toggle.SetValue(ButtonBase.CommandParameterProperty, new TemplateBindingExtension(CommandParameterProperty));
            Template = new ControlTemplate(typeof(BarCheckItem)) { VisualTree = toggle };
        }

        public bool? IsChecked { get => (bool?)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
    }

    /// <summary>Its Content is the caption; below it, its Items, or the ItemLinksSource shown through ItemTemplate.</summary>
    [ContentProperty(nameof(Items))]
    public class BarSubItem : BarItem
    {
        public static readonly DependencyProperty ItemLinksSourceProperty = DependencyProperty.Register("ItemLinksSource", typeof(System.Collections.IEnumerable), typeof(BarSubItem), new PropertyMetadata(null));
        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(BarSubItem), new PropertyMetadata(null));

        public BarSubItem()
        {
            Items = new ObservableCollection<BarItem>();
            // The stub stacks the caption above its items, and they are always shown. DevExpress
            // shows a sub item's links in a popup menu opened from the caption.
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            var caption = new FrameworkElementFactory(typeof(ContentPresenter));
            caption.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(ContentProperty));
            var menu = new FrameworkElementFactory(typeof(ItemsControl));
            menu.SetBinding(ItemsControl.ItemsSourceProperty, new System.Windows.Data.Binding(nameof(ItemLinksSource)) { RelativeSource = System.Windows.Data.RelativeSource.TemplatedParent, TargetNullValue = Items });
            menu.SetValue(ItemsControl.ItemTemplateProperty, new TemplateBindingExtension(ItemTemplateProperty));
            panel.AppendChild(caption);
            panel.AppendChild(menu);
            Template = new ControlTemplate(typeof(BarSubItem)) { VisualTree = panel };
        }

        public ObservableCollection<BarItem> Items { get; }
        public System.Collections.IEnumerable ItemLinksSource { get => (System.Collections.IEnumerable)GetValue(ItemLinksSourceProperty); set => SetValue(ItemLinksSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
    }

    public class BarStaticItem : BarItem
    {
        public static readonly DependencyProperty ShowBorderProperty = DependencyProperty.Register("ShowBorder", typeof(bool), typeof(BarStaticItem), new PropertyMetadata(true));
        public bool ShowBorder { get => (bool)GetValue(ShowBorderProperty); set => SetValue(ShowBorderProperty, value); }
    }

    /// <summary>A named row of bar items.</summary>
    [ContentProperty(nameof(Items))]
    public class Bar : ItemsControl
    {
        private readonly Dictionary<Bar, List<object>> _merged = new Dictionary<Bar, List<object>>();

        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(Bar), new PropertyMetadata(null));
        public string Caption { get => (string)GetValue(CaptionProperty); set => SetValue(CaptionProperty, value); }

        /// <summary>
        /// The stub moves the items, leaving the merged bar empty until UnMerge. DevExpress instead
        /// adds linked copies to this bar and keeps the source bar's own links in place.
        /// </summary>
        public void Merge(Bar bar)
        {
            if (bar == this || _merged.ContainsKey(bar)) return;
            var moved = bar.Items.Cast<object>().ToList();
            bar.Items.Clear();
            foreach (var item in moved) Items.Add(item);
            _merged[bar] = moved;
        }

        public void UnMerge(Bar bar)
        {
            if (!_merged.TryGetValue(bar, out var moved)) return;
            foreach (var item in moved) { Items.Remove(item); bar.Items.Add(item); }
            _merged.Remove(bar);
        }
    }

    /// <summary>Holds the bars and bar items of the content it wraps.</summary>
    public class BarManager : ContentControl
    {
        public ObservableCollection<BarItem> Items { get; } = new ObservableCollection<BarItem>();
        public ObservableCollection<Bar> Bars { get; } = new ObservableCollection<Bar>();
    }

    public static class BarManagerHelper
    {
        public static Ribbon.RibbonControl GetRibbonControl(BarManager manager) => Find<Ribbon.RibbonControl>(manager);
        public static Ribbon.RibbonStatusBarControl GetRibbonStatusBar(BarManager manager) => Find<Ribbon.RibbonStatusBarControl>(manager);

        private static T Find<T>(DependencyObject root) where T : DependencyObject
        {
            foreach (var child in LogicalTreeHelper.GetChildren(root).OfType<DependencyObject>())
            {
                if (child is T found) return found;
                var deeper = Find<T>(child);
                if (deeper != null) return deeper;
            }
            return null;
        }
    }
}

namespace DevExpress.Xpf.Bars.Native
{
    public static class LogicalTreeWrapper
    {
        private static readonly DependencyProperty RootProperty = DependencyProperty.RegisterAttached("Root", typeof(DependencyObject), typeof(LogicalTreeWrapper), new PropertyMetadata(null));

        /// <summary>Records the logical root an element was merged into (null when unmerged).</summary>
        public static void SetRoot(DependencyObject element, DependencyObject root) => element.SetValue(RootProperty, root);
        public static DependencyObject GetRoot(DependencyObject element) => (DependencyObject)element.GetValue(RootProperty);
    }
}

namespace DevExpress.Xpf.Ribbon
{
    using DevExpress.Xpf.Bars;

    /// <summary>Merges move another control's items into this one; unmerging moves them back.</summary>
    public abstract class MergingItemsControl : ItemsControl
    {
        private readonly Dictionary<ItemsControl, List<object>> _merged = new Dictionary<ItemsControl, List<object>>();

        protected void MergeItems(ItemsControl other)
        {
            if (other == this || _merged.ContainsKey(other)) return;
            var moved = other.Items.Cast<object>().ToList();
            other.Items.Clear();
            foreach (var item in moved) Items.Add(item);
            _merged[other] = moved;
        }

        protected void UnMergeItems(ItemsControl other)
        {
            if (!_merged.TryGetValue(other, out var moved)) return;
            foreach (var item in moved) { Items.Remove(item); other.Items.Add(item); }
            _merged.Remove(other);
        }
    }

    public class RibbonControl : MergingItemsControl
    {
        public void Merge(RibbonControl ribbon) => MergeItems(ribbon);
        public void UnMerge(RibbonControl ribbon) => UnMergeItems(ribbon);
    }

    public class RibbonPageCategoryBase : ItemsControl { }
    public class RibbonDefaultPageCategory : RibbonPageCategoryBase { }
    public class RibbonPage : ItemsControl
    {
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(object), typeof(RibbonPage), new PropertyMetadata(null));
        public object Caption { get => GetValue(CaptionProperty); set => SetValue(CaptionProperty, value); }
    }

    public class RibbonPageGroup : ItemsControl
    {
        public RibbonPageGroup()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            ItemsPanel = new ItemsPanelTemplate(panel);
        }
    }

    /// <summary>A status bar with left and right item rows.</summary>
    public class RibbonStatusBarControl : Control
    {
        private readonly Dictionary<RibbonStatusBarControl, (List<BarItem> left, List<BarItem> right)> _merged =
            new Dictionary<RibbonStatusBarControl, (List<BarItem>, List<BarItem>)>();

        public RibbonStatusBarControl()
        {
            var dock = new FrameworkElementFactory(typeof(DockPanel));
            dock.SetValue(DockPanel.LastChildFillProperty, false);
            foreach (var (name, side) in new[] { ("PART_Left", Dock.Left), ("PART_Right", Dock.Right) })
            {
                var row = new FrameworkElementFactory(typeof(ItemsControl), name);
                row.SetValue(DockPanel.DockProperty, side);
                var panel = new FrameworkElementFactory(typeof(StackPanel));
                panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
                row.SetValue(ItemsControl.ItemsPanelProperty, new ItemsPanelTemplate(panel));
                row.SetValue(ItemsControl.ItemsSourceProperty, side == Dock.Left ? LeftItems : RightItems);
                dock.AppendChild(row);
            }
            Template = new ControlTemplate(typeof(RibbonStatusBarControl)) { VisualTree = dock };
        }

        public ObservableCollection<BarItem> LeftItems { get; } = new ObservableCollection<BarItem>();
        public ObservableCollection<BarItem> RightItems { get; } = new ObservableCollection<BarItem>();

        public void Merge(RibbonStatusBarControl other)
        {
            if (other == this || _merged.ContainsKey(other)) return;
            var left = other.LeftItems.ToList();
            var right = other.RightItems.ToList();
            other.LeftItems.Clear();
            other.RightItems.Clear();
            foreach (var i in left) LeftItems.Add(i);
            foreach (var i in right) RightItems.Add(i);
            // As DevExpress's merged links, the items keep the DataContext of the bar they came from.
            foreach (var i in left.Concat(right)) i.SetBinding(DataContextProperty, new System.Windows.Data.Binding(nameof(DataContext)) { Source = other });
            _merged[other] = (left, right);
        }

        public void UnMerge(RibbonStatusBarControl other)
        {
            if (!_merged.TryGetValue(other, out var moved)) return;
            foreach (var i in moved.left) { LeftItems.Remove(i); other.LeftItems.Add(i); }
            foreach (var i in moved.right) { RightItems.Remove(i); other.RightItems.Add(i); }
            foreach (var i in moved.left.Concat(moved.right)) i.ClearValue(DataContextProperty);
            _merged.Remove(other);
        }
    }

    /// <summary>
    /// Adds nothing to DXWindow in this stub, whereas the DevExpress ribbon window draws the ribbon
    /// into its title bar.
    /// </summary>
    public class DXRibbonWindow : DXWindow { }
}

namespace DevExpress.Xpf.NavBar
{
    public enum DisplaySource { Items, Content }

    /// <summary>A titled group of the navigation bar showing its Content.</summary>
    public class NavBarGroup : ContentControl
    {
        /// <summary>
        /// The stub stores DisplaySource and Header but never reads them, so the group shows only
        /// its Content. DevExpress draws the header and uses DisplaySource to show either the
        /// group's items or its Content.
        /// </summary>
        public static readonly DependencyProperty DisplaySourceProperty = DependencyProperty.Register("DisplaySource", typeof(DisplaySource), typeof(NavBarGroup), new PropertyMetadata(DisplaySource.Items));
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(object), typeof(NavBarGroup), new PropertyMetadata(null));
        public DisplaySource DisplaySource { get => (DisplaySource)GetValue(DisplaySourceProperty); set => SetValue(DisplaySourceProperty, value); }
        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
    }

    public class NavigationPaneView : FrameworkContentElement { }

    public class NavBarControl : ItemsControl
    {
        /// <summary>
        /// Groups is simply this control's Items here, so groups render as plain items. DevExpress
        /// keeps groups in their own collection and draws them through the bar's view.
        /// </summary>
        public ItemCollection Groups => Items;
    }
}

namespace DevExpress.Xpf.Navigation
{
    public class TileBarItem : ContentControl { }

    public class TileBar : ListBox
    {
        public TileBar()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            ItemsPanel = new ItemsPanelTemplate(panel);
        }
    }
}

namespace DevExpress.Xpf.LayoutControl
{
    /// <summary>Lays its children out in rows that wrap.</summary>
    public class FlowLayoutControl : WrapPanel { }
}
