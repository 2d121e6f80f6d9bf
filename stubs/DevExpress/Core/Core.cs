// Stand-in for DevExpress 19.2 WPF core (DevExpress.Xpf.Core, DevExpress.Xpf.Core.Native, DevExpress.Utils.Localization,
// DevExpress.Xpf.Layout.Core, DevExpress.Data): plain WPF types with the members TalraLio's code and XAML use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/core", "DevExpress.Xpf.Core")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/core", "DevExpress.Xpf.Bars")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors.Settings")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/bars", "DevExpress.Xpf.Bars")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/ribbon", "DevExpress.Xpf.Ribbon")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/docking", "DevExpress.Xpf.Docking")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/navbar", "DevExpress.Xpf.NavBar")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/layoutcontrol", "DevExpress.Xpf.LayoutControl")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/navigation", "DevExpress.Xpf.Navigation")]

namespace DevExpress.Xpf.Core
{
    /// <summary>DXWindow: a plain WPF window.</summary>
    public class DXWindow : Window
    {
        /// <summary>Names of the caption buttons in a DX window's template.</summary>
        public enum ButtonParts { PART_Minimize, MinimizeButton, MaximizeButton, RestoreButton, CloseButton }

        /// <summary>
        /// The part names exist only as enum members here; this window keeps WPF's standard
        /// template, without the themed caption buttons and control box that DevExpress's DXWindow
        /// draws.
        /// </summary>
        public enum OtherParts { ControlBox, HeaderItems, Content }
    }

    public static class UIElementExtensions
    {
        /// <summary>The element's top-left corner relative to another element.</summary>
        public static Point GetPosition(this UIElement element, UIElement relativeTo) => element.TranslatePoint(new Point(0, 0), relativeTo);

        /// <summary>The element's top-left corner relative to its visual parent.</summary>
        public static Point GetPosition(this UIElement element) =>
            VisualTreeHelper.GetParent(element) is UIElement parent ? element.TranslatePoint(new Point(0, 0), parent) : new Point(0, 0);
    }

    public class Theme
    {
        private static readonly List<Theme> Themes = new List<Theme>();

        /// <summary>
        /// The three glyph URIs are dropped and no glyph properties exist in this stub, whereas
        /// DevExpress's Theme keeps them.
        /// </summary>
        public Theme(string name, string fullName, string category, Uri smallGlyph, Uri largeGlyph, Uri svgGlyph)
        {
            Name = name;
            FullName = fullName;
            Category = category;
        }

        public string Name { get; }
        public string FullName { get; }
        public string Category { get; }
        public string AssemblyName { get; set; }

        public static Theme FindTheme(string name) { lock (Themes) return Themes.FirstOrDefault(t => t.Name == name); }
        public static void RegisterTheme(Theme theme) { lock (Themes) if (Themes.All(t => t.Name != theme.Name)) Themes.Add(theme); }
    }

    /// <summary>Records theme names; the plain WPF stand-ins have no themes to apply.</summary>
    public static class ThemeManager
    {
        /// <summary>
        /// This stub only stores the name; in DevExpress, setting it applies that theme to the
        /// application's windows and DevExpress controls.
        /// </summary>
        public static string ApplicationThemeName { get; set; }

        /// <summary>
        /// Here setting it changes nothing but the inherited value; DevExpress applies the named
        /// theme to the element and its descendants.
        /// </summary>
        public static readonly DependencyProperty ThemeNameProperty = DependencyProperty.RegisterAttached(
            "ThemeName", typeof(string), typeof(ThemeManager), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static void SetThemeName(DependencyObject d, string value) => d.SetValue(ThemeNameProperty, value);
        public static string GetThemeName(DependencyObject d) => (string)d.GetValue(ThemeNameProperty);
    }

    public class SuperTipItemBase : ContentControl { }
    public class SuperTipHeaderItem : SuperTipItemBase { }
    public class SuperTipItem : SuperTipItemBase { }

    [ContentProperty(nameof(Items))]
    public class SuperTip : FrameworkContentElement
    {
        public List<SuperTipItemBase> Items { get; } = new List<SuperTipItemBase>();
    }

    /// <summary>Shows its SuperTip items as a tooltip-like stack.</summary>
    [ContentProperty(nameof(SuperTip))]
    public class SuperTipControl : ItemsControl
    {
        public static readonly DependencyProperty SuperTipProperty = DependencyProperty.Register(
            "SuperTip", typeof(SuperTip), typeof(SuperTipControl), new PropertyMetadata(null, (d, e) =>
            {
                var c = (SuperTipControl)d;
                c.ItemsSource = (e.NewValue as SuperTip)?.Items;
            }));

        public SuperTip SuperTip
        {
            get => (SuperTip)GetValue(SuperTipProperty);
            set => SetValue(SuperTipProperty, value);
        }
    }

    public class IndependentMouseEventArgs : MouseEventArgs
    {
        public IndependentMouseEventArgs(MouseDevice mouse, int timestamp) : base(mouse, timestamp) { }
    }

    public interface IDragElement
    {
        void UpdateLocation(Point newPos);
        void Destroy();
    }

    public interface IDropTarget
    {
        void Drop(UIElement source, Point pt);
        void OnDragLeave();
        void OnDragOver(UIElement source, Point pt);
    }

    public interface IDropTargetFactory
    {
        IDropTarget CreateDropTarget(UIElement dropTargetElement);
    }

    public interface ISupportDragDrop
    {
        bool CanStartDrag(object sender, MouseButtonEventArgs e);
        IDragElement CreateDragElement(Point offset);
        IDropTarget CreateEmptyDropTarget();
        IEnumerable<UIElement> GetTopLevelDropContainers();
        bool IsCompatibleDropTargetFactory(IDropTargetFactory factory, UIElement dropTargetElement);
        FrameworkElement SourceElement { get; }
    }

    public static class DragManager
    {
        public static readonly DependencyProperty DropTargetFactoryProperty = DependencyProperty.RegisterAttached(
            "DropTargetFactory", typeof(IDropTargetFactory), typeof(DragManager), new PropertyMetadata(null));

        public static void SetDropTargetFactory(DependencyObject d, IDropTargetFactory value) => d.SetValue(DropTargetFactoryProperty, value);
        public static IDropTargetFactory GetDropTargetFactory(DependencyObject d) => (IDropTargetFactory)d.GetValue(DropTargetFactoryProperty);
    }
}

namespace DevExpress.Xpf.Core.Native
{
    public static class LayoutHelper
    {
        /// <summary>The first element below root, in the logical or visual tree, with that name.</summary>
        public static FrameworkElement FindElementByName(FrameworkElement root, string name)
        {
            if (root == null) return null;
            if (root.Name == name) return root;
            if (root.FindName(name) is FrameworkElement named) return named;
            if (root is Control c && c.Template?.FindName(name, c) is FrameworkElement inTemplate) return inTemplate;
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++)
                if (VisualTreeHelper.GetChild(root, i) is FrameworkElement child && FindElementByName(child, name) is FrameworkElement found) return found;
            return null;
        }

        public static T FindParentObject<T>(DependencyObject child) where T : class
        {
            for (var d = child; d != null; d = d is Visual || d is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(d) : LogicalTreeHelper.GetParent(d))
                if (d is T found) return found;
            return null;
        }
    }

    /// <summary>true to Visible, false to Collapsed (the other way round with Invert).</summary>
    public class BoolToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        public bool Invert { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
            (value is bool b && b) != Invert ? Visibility.Visible : Visibility.Collapsed;

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
            (value is Visibility v && v == Visibility.Visible) != Invert;
    }

    public static class RectExtensions
    {
        /// <summary>The horizontal middle of the rectangle.</summary>
        public static double CenterX(this Rect rect) => rect.Left + rect.Width / 2;

        /// <summary>The vertical middle of the rectangle.</summary>
        public static double CenterY(this Rect rect) => rect.Top + rect.Height / 2;
    }

    public static class CollectionExtensions
    {
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items) { foreach (var item in items) collection.Add(item); }
    }

    public static class FrameworkContentElementExtensions
    {
        public static object GetDataContext(this DependencyObject d) =>
            (d as FrameworkElement)?.DataContext ?? (d as FrameworkContentElement)?.DataContext;
    }

    public static class DependencyObjectExtensions
    {
        public static T GetVisualParent<T>(this DependencyObject d) where T : class
        {
            for (var p = d == null ? null : VisualTreeHelper.GetParent(d); p != null; p = VisualTreeHelper.GetParent(p))
                if (p is T found) return found;
            return null;
        }
    }
}

namespace DevExpress.Xpf.Layout.Core
{
    public enum LayoutItemType { Panel, Group, AutoHideGroup, AutoHidePanel, TabPanelGroup, FloatGroup, Document, DocumentPanelGroup, ControlItem }
}

namespace DevExpress.Utils.Localization
{
    /// <summary>Hands out the texts of a localizer: a subclass overrides GetLocalizedString.</summary>
    public abstract class XtraLocalizer<T> where T : struct
    {
        private readonly Dictionary<T, string> _strings = new Dictionary<T, string>();

        protected XtraLocalizer() { PopulateStringTable(); }

        /// <summary>
        /// This stays null until something assigns it in this stub, whereas DevExpress's Active
        /// falls back to a default localizer.
        /// </summary>
        public static XtraLocalizer<T> Active { get; set; }

        protected virtual void PopulateStringTable() { }
        protected void AddString(T id, string value) => _strings[id] = value;

        public virtual string GetLocalizedString(T id) => _strings.TryGetValue(id, out var s) ? s : id.ToString();
    }
}

namespace DevExpress.Data
{
    /// <summary>Marks a row of an asynchronous data source that has not been fetched yet.</summary>
    public sealed class NotLoadedObject
    {
        public static readonly NotLoadedObject Instance = new NotLoadedObject();
    }
}
