// Stand-in for DevExpress.Mvvm.v19.2 (namespaces DevExpress.Mvvm, DevExpress.Mvvm.UI, DevExpress.Mvvm.UI.Interactivity,
// DevExpress.Mvvm.Native): written from the calls in TalraLio's parts; plain WPF/.NET behind each member.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shell;
using System.Windows.Threading;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/mvvm", "DevExpress.Mvvm")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/mvvm", "DevExpress.Mvvm.UI")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/mvvm", "DevExpress.Mvvm.UI.Interactivity")]

namespace DevExpress.Mvvm
{
    public enum ServiceSearchMode { PreferLocal, LocalOnly, PreferParents }

    public interface IServiceContainer
    {
        void RegisterService(object service);
        void UnregisterService(object service);
        T GetService<T>(ServiceSearchMode searchMode = ServiceSearchMode.PreferLocal) where T : class;
    }

    /// <summary>The services of one view model: the services attached to its views register here.</summary>
    public class ServiceContainer : IServiceContainer
    {
        private readonly List<object> _services = new List<object>();

        public ServiceContainer(object owner) { Owner = owner; }

        public object Owner { get; }
        public void RegisterService(object service) { if (!_services.Contains(service)) _services.Add(service); }
        public void UnregisterService(object service) => _services.Remove(service);
        /// <summary>
        /// searchMode is ignored here, and only this container's own services are searched, the
        /// last registered match winning; in DevExpress the mode also decides whether the services
        /// of a parent view model are searched.
        /// </summary>
        public T GetService<T>(ServiceSearchMode searchMode = ServiceSearchMode.PreferLocal) where T : class => _services.OfType<T>().LastOrDefault();
    }

    public interface ISupportServices
    {
        IServiceContainer ServiceContainer { get; }
    }

    public enum NotificationResult { Activated, Dropped, TimedOut, ClosedByUser }

    public interface INotification
    {
        Task<NotificationResult> ShowAsync();
        void Hide();
    }

    public interface INotificationService
    {
        INotification CreateCustomNotification(object viewModel);
    }

    public abstract class ApplicationJumpItemInfo
    {
        public string CustomCategory { get; set; }
    }

    public class ApplicationJumpTaskInfo : ApplicationJumpItemInfo
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public ImageSource Icon { get; set; }
        public Action Action { get; set; }
    }

    public interface IApplicationJumpList : IList<ApplicationJumpItemInfo>
    {
        /// <summary>Adds the item, replacing an item of the same title.</summary>
        void AddOrReplace(ApplicationJumpTaskInfo item);
    }

    public interface IApplicationJumpListService
    {
        IApplicationJumpList Items { get; }
        void Apply();
    }
}

namespace DevExpress.Mvvm.UI.Interactivity
{
    public abstract class Behavior : Animatable
    {
        private readonly Type _type;
        private DependencyObject _associated;

        internal Behavior(Type type) { _type = type; }

        protected DependencyObject AssociatedObject => _associated;
        internal DependencyObject Associated => _associated;
        public bool IsAttached => _associated != null;

        public void Attach(DependencyObject obj)
        {
            if (ReferenceEquals(obj, _associated)) return;
            if (_associated != null) throw new InvalidOperationException("The behavior is already attached.");
            if (!_type.IsInstanceOfType(obj)) throw new InvalidOperationException(GetType().Name + " cannot attach to " + obj?.GetType().Name + ".");
            _associated = obj;
            OnAttached();
        }

        public void Detach()
        {
            if (_associated == null) return;
            OnDetaching();
            _associated = null;
        }

        protected virtual void OnAttached() { }
        protected virtual void OnDetaching() { }
        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T)) { }
        protected new T AssociatedObject => (T)Associated;
    }

    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        private DependencyObject _owner;
        private Behavior[] _snapshot = new Behavior[0];

        public BehaviorCollection()
        {
            ((System.Collections.Specialized.INotifyCollectionChanged)this).CollectionChanged += (s, e) =>
            {
                var now = this.ToArray();
                if (_owner != null)
                {
                    foreach (var gone in _snapshot.Except(now)) gone.Detach();
                    foreach (var added in now.Except(_snapshot)) added.Attach(_owner);
                }
                _snapshot = now;
            };
        }

        internal void AttachTo(DependencyObject owner)
        {
            _owner = owner;
            foreach (var b in this) b.Attach(owner);
        }

        protected override Freezable CreateInstanceCore() => new BehaviorCollection();
    }

    public static class Interaction
    {
        public static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "BehaviorsInternal", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        public static BehaviorCollection GetBehaviors(DependencyObject d)
        {
            var behaviors = (BehaviorCollection)d.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection();
                d.SetValue(BehaviorsProperty, behaviors);
                behaviors.AttachTo(d);
            }
            return behaviors;
        }
    }
}

namespace DevExpress.Mvvm.UI
{
    using DevExpress.Mvvm.UI.Interactivity;

    /// <summary>A service attached to a view; it registers itself with the services of the view's view model.</summary>
    public abstract class ServiceBase : Behavior<FrameworkElement>
    {
        private ISupportServices _owner;

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.DataContextChanged += OnDataContextChanged;
            Register(AssociatedObject.DataContext as ISupportServices);
        }

        protected override void OnDetaching()
        {
            AssociatedObject.DataContextChanged -= OnDataContextChanged;
            Register(null);
            base.OnDetaching();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) => Register(e.NewValue as ISupportServices);

        private void Register(ISupportServices owner)
        {
            _owner?.ServiceContainer?.UnregisterService(this);
            _owner = owner;
            _owner?.ServiceContainer?.RegisterService(this);
        }
    }

    public interface IEventArgsConverter
    {
        object Convert(object sender, object args);
    }

    public abstract class EventArgsConverterBase<TArgs> : IEventArgsConverter
    {
        object IEventArgsConverter.Convert(object sender, object args) => args is TArgs typed ? Convert(sender, typed) : null;
        protected abstract object Convert(object sender, TArgs args);
    }

    public static class LayoutTreeHelper
    {
        /// <summary>Every visual descendant, depth first.</summary>
        public static IEnumerable<DependencyObject> GetVisualChildren(DependencyObject parent)
        {
            if (parent == null) yield break;
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                yield return child;
                foreach (var grandChild in GetVisualChildren(child)) yield return grandChild;
            }
        }
    }

    public enum NotificationPosition { BottomRight, TopRight }

    /// <summary>Shows a view model as a toast: a small topmost window in a screen corner that closes itself.</summary>
    public class NotificationService : ServiceBase, INotificationService
    {
        public NotificationPosition CustomNotificationPosition { get; set; } = NotificationPosition.TopRight;
        public TimeSpan CustomNotificationDuration { get; set; } = TimeSpan.FromSeconds(6);
        public DataTemplate CustomNotificationTemplate { get; set; }

        public INotification CreateCustomNotification(object viewModel) => new Toast(this, viewModel);

        private sealed class Toast : INotification
        {
            private readonly NotificationService _owner;
            private readonly object _viewModel;
            private Window _window;
            private TaskCompletionSource<NotificationResult> _result;

            public Toast(NotificationService owner, object viewModel) { _owner = owner; _viewModel = viewModel; }

            public Task<NotificationResult> ShowAsync()
            {
                _result = new TaskCompletionSource<NotificationResult>();
                _window = new Window
                {
                    WindowStyle = WindowStyle.None, ResizeMode = ResizeMode.NoResize, ShowInTaskbar = false, Topmost = true,
                    SizeToContent = SizeToContent.WidthAndHeight, DataContext = _viewModel,
                    Content = new System.Windows.Controls.ContentPresenter { Content = _viewModel, ContentTemplate = _owner.CustomNotificationTemplate },
                };
                _window.MouseLeftButtonUp += (s, e) => Finish(NotificationResult.Activated);
                // Every toast is placed in the same corner of the primary work area, so toasts
                // shown at the same time cover each other; DevExpress stacks visible custom
                // notifications one below another.
                _window.Loaded += (s, e) =>
                {
                    var area = SystemParameters.WorkArea;
                    _window.Left = area.Right - _window.ActualWidth;
                    _window.Top = _owner.CustomNotificationPosition == NotificationPosition.TopRight ? area.Top : area.Bottom - _window.ActualHeight;
                };
                var timer = new DispatcherTimer { Interval = _owner.CustomNotificationDuration };
                timer.Tick += (s, e) => { timer.Stop(); Finish(NotificationResult.TimedOut); };
                _window.Show();
                timer.Start();
                return _result.Task;
            }

            public void Hide() => Finish(NotificationResult.ClosedByUser);

            private void Finish(NotificationResult result)
            {
                if (_result == null || _result.Task.IsCompleted) return;
                _window?.Close();
                _result.TrySetResult(result);
            }
        }
    }

    /// <summary>Keeps jump-list tasks and writes them to the application's Windows jump list.</summary>
    public class ApplicationJumpListService : ServiceBase, IApplicationJumpListService
    {
        private readonly JumpItems _items = new JumpItems();

        public string IconStorageFolder { get; set; }
        public string DefaultLauncherStorageFolder { get; set; }
        public IApplicationJumpList Items => _items;

        /// <summary>
        /// Only Title, Description and CustomCategory reach the WPF JumpTask. Icon and Action are
        /// dropped, and IconStorageFolder and DefaultLauncherStorageFolder are never read, so
        /// clicking a task does not run its Action, which DevExpress does invoke.
        /// </summary>
        public void Apply()
        {
            var app = Application.Current;
            if (app == null) return;
            var list = new JumpList();
            foreach (var task in _items.OfType<ApplicationJumpTaskInfo>())
                list.JumpItems.Add(new JumpTask { Title = task.Title, Description = task.Description, CustomCategory = task.CustomCategory });
            JumpList.SetJumpList(app, list);
            list.Apply();
        }

        private sealed class JumpItems : Collection<ApplicationJumpItemInfo>, IApplicationJumpList
        {
            public void AddOrReplace(ApplicationJumpTaskInfo item)
            {
                var existing = this.OfType<ApplicationJumpTaskInfo>().FirstOrDefault(i => i.Title == item.Title);
                if (existing != null) Remove(existing);
                Add(item);
            }
        }
    }
}

namespace DevExpress.Mvvm.Native
{
    public static class MayBe
    {
        /// <summary>
        /// This returns nothing, whereas DevExpress's MayBe.Do hands the source back so that calls
        /// can be chained.
        /// </summary>
        public static void Do<T>(this T source, Action<T> action) where T : class { if (source != null) action(source); }
    }

    public static class LinqExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action) { foreach (var item in source) action(item); }
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items) { foreach (var item in items) collection.Add(item); }
        // 041 FolderNotificationFilter/ClientNotificationManager: a sort whose direction is given as a value.
        public static IOrderedEnumerable<T> OrderBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector, System.ComponentModel.ListSortDirection direction) =>
            direction == System.ComponentModel.ListSortDirection.Descending ? source.OrderByDescending(keySelector) : source.OrderBy(keySelector);
    }

    public static class VisualTreeExtensions
    {
        /// <summary>The visual descendants of type T, depth first.</summary>
        public static IEnumerable<T> GetVisualDescendents<T>(this DependencyObject root) where T : DependencyObject =>
            DevExpress.Mvvm.UI.LayoutTreeHelper.GetVisualChildren(root).OfType<T>();
    }
}

namespace DevExpress.Mvvm.UI
{
    /// <summary>bool to Visibility, usable as a markup extension with Inverse and HiddenInsteadOfCollapsed.</summary>
    public class BooleanToVisibilityConverter : MarkupExtension, System.Windows.Data.IValueConverter
    {
        public bool Inverse { get; set; }
        public bool HiddenInsteadOfCollapsed { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider) => this;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var visible = value is bool b && b;
            if (Inverse) visible = !visible;
            return visible ? Visibility.Visible : HiddenInsteadOfCollapsed ? Visibility.Hidden : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var visible = value is Visibility v && v == Visibility.Visible;
            return Inverse ? !visible : visible;
        }
    }
}
