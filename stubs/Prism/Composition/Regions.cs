// Stand-in for Prism 5 Microsoft.Practices.Prism.Regions (IRegionManager, RegionManager and its attached RegionName,
// RegionManager and RegionContext properties, IRegion, AllActiveRegion, SingleActiveRegion, the view registry, region
// adapters, navigation: INavigationAware, NavigationContext, NavigationParameters, NavigationResult, ViewSortHint):
// written from the calls in TalraLio's parts; regions hold, sort, activate and navigate views for real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CommonServiceLocator;

namespace Microsoft.Practices.Prism.Regions
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ViewSortHintAttribute : Attribute
    {
        public ViewSortHintAttribute(string hint) { Hint = hint; }
        public string Hint { get; private set; }
    }

    public interface INavigationAware
    {
        void OnNavigatedTo(NavigationContext navigationContext);
        bool IsNavigationTarget(NavigationContext navigationContext);
        void OnNavigatedFrom(NavigationContext navigationContext);
    }

    public class NavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        public NavigationParameters() { }

        /// <summary>Reads a query string: name=value pairs joined by '&amp;', URL-escaped.</summary>
        public NavigationParameters(string query)
        {
            if (string.IsNullOrWhiteSpace(query)) return;
            foreach (var pair in query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var at = pair.IndexOf('=');
                var key = Uri.UnescapeDataString(at < 0 ? pair : pair.Substring(0, at));
                var value = at < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(at + 1));
                Add(key, value);
            }
        }

        public object this[string key]
        {
            get
            {
                foreach (var e in _entries) if (string.Equals(e.Key, key, StringComparison.Ordinal)) return e.Value;
                return null;
            }
        }

        public int Count => _entries.Count;
        public IEnumerable<string> Keys => _entries.Select(e => e.Key);

        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));
        public bool ContainsKey(string key) => _entries.Any(e => e.Key == key);

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => _entries.Count == 0 ? string.Empty :
            "?" + string.Join("&", _entries.Select(e => Uri.EscapeDataString(e.Key) + "=" + Uri.EscapeDataString(e.Value?.ToString() ?? string.Empty)));
    }

    public class NavigationContext
    {
        /// <summary>
        /// This stub's context carries the region itself; Prism 5's NavigationContext is built from
        /// an IRegionNavigationService, exposes it as NavigationService and has no Region property.
        /// </summary>
        public NavigationContext(IRegion region, Uri uri) : this(region, uri, null) { }

        public NavigationContext(IRegion region, Uri uri, NavigationParameters parameters)
        {
            Region = region;
            Uri = uri;
            Parameters = parameters ?? new NavigationParameters();
            var query = uri == null ? null : QueryOf(uri);
            if (!string.IsNullOrEmpty(query)) foreach (var p in new NavigationParameters(query)) Parameters.Add(p.Key, p.Value);
        }

        public IRegion Region { get; private set; }
        public Uri Uri { get; private set; }
        public NavigationParameters Parameters { get; private set; }

        internal static string QueryOf(Uri uri)
        {
            var s = uri.OriginalString;
            var at = s.IndexOf('?');
            return at < 0 ? null : s.Substring(at + 1);
        }

        internal static string TargetOf(Uri uri)
        {
            var s = uri.OriginalString;
            var at = s.IndexOf('?');
            if (at >= 0) s = s.Substring(0, at);
            return s.Substring(s.LastIndexOf('/') + 1);
        }
    }

    public class NavigationResult
    {
        public NavigationResult(NavigationContext context, bool? result) { Context = context; Result = result; }
        public NavigationResult(NavigationContext context, Exception error) { Context = context; Error = error; Result = false; }

        public NavigationContext Context { get; private set; }
        public bool? Result { get; private set; }
        public Exception Error { get; private set; }
    }

    public interface IViewsCollection : IEnumerable<object>, INotifyCollectionChanged
    {
        bool Contains(object value);
    }

    internal sealed class ViewsCollection : ReadOnlyObservableCollection<object>, IViewsCollection
    {
        public ViewsCollection(ObservableCollection<object> list) : base(list) { }
    }

    public interface IRegion : INotifyPropertyChanged
    {
        string Name { get; set; }
        IViewsCollection Views { get; }
        IViewsCollection ActiveViews { get; }
        object Context { get; set; }
        IRegionManager RegionManager { get; set; }
        Comparison<object> SortComparison { get; set; }
        IRegionManager Add(object view);
        IRegionManager Add(object view, string viewName);
        IRegionManager Add(object view, string viewName, bool createRegionManagerScope);
        void Remove(object view);
        void Activate(object view);
        void Deactivate(object view);
        object GetView(string viewName);
        void RequestNavigate(Uri target, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters);
    }

    public static class NavigationAsyncExtensions
    {
        public static void RequestNavigate(this IRegion region, string target) => region.RequestNavigate(new Uri(target, UriKind.RelativeOrAbsolute), r => { }, null);
        public static void RequestNavigate(this IRegion region, Uri target) => region.RequestNavigate(target, r => { }, null);
        public static void RequestNavigate(this IRegion region, Uri target, Action<NavigationResult> callback) => region.RequestNavigate(target, callback, null);
        public static void RequestNavigate(this IRegion region, string target, Action<NavigationResult> callback) => region.RequestNavigate(new Uri(target, UriKind.RelativeOrAbsolute), callback, null);
        public static void RequestNavigate(this IRegion region, Uri target, NavigationParameters parameters) => region.RequestNavigate(target, r => { }, parameters);
    }

    public class Region : IRegion
    {
        private readonly ObservableCollection<object> _views = new ObservableCollection<object>();
        private readonly ObservableCollection<object> _active = new ObservableCollection<object>();
        private readonly Dictionary<object, string> _names = new Dictionary<object, string>();
        private string _name;
        private object _context;
        private IRegionManager _regionManager;

        public Region()
        {
            Views = new ViewsCollection(_views);
            ActiveViews = new ViewsCollection(_active);
            SortComparison = DefaultSortComparison;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get => _name;
            set
            {
                if (_name != null && _name != value) throw new InvalidOperationException("A region's name cannot change once set.");
                _name = value;
                Raise(nameof(Name));
            }
        }

        public IViewsCollection Views { get; }
        public IViewsCollection ActiveViews { get; }
        /// <summary>
        /// Changing the comparison here leaves views already in the region in place and only steers
        /// where later Add calls insert, whereas Prism 5 re-sorts its views collection when
        /// SortComparison is set.
        /// </summary>
        public Comparison<object> SortComparison { get; set; }

        public object Context
        {
            get => _context;
            set
            {
                _context = value;
                foreach (var view in _views.OfType<DependencyObject>()) RegionContext.GetObservableContext(view).Value = value;
                Raise(nameof(Context));
            }
        }

        public IRegionManager RegionManager
        {
            get => _regionManager;
            set { _regionManager = value; Raise(nameof(RegionManager)); }
        }

        public static int DefaultSortComparison(object x, object y)
        {
            string hx = HintOf(x), hy = HintOf(y);
            if (hx == null) return hy == null ? 0 : 1;
            if (hy == null) return -1;
            return string.Compare(hx, hy, StringComparison.Ordinal);
        }

        private static string HintOf(object view) =>
            view?.GetType().GetCustomAttributes(typeof(ViewSortHintAttribute), true).OfType<ViewSortHintAttribute>().FirstOrDefault()?.Hint;

        public IRegionManager Add(object view) => Add(view, null, false);
        public IRegionManager Add(object view, string viewName) => Add(view, viewName, false);

        public virtual IRegionManager Add(object view, string viewName, bool createRegionManagerScope)
        {
            if (view == null) throw new ArgumentNullException(nameof(view));
            if (_views.Contains(view)) throw new InvalidOperationException("The view is already in region " + Name + ".");
            if (viewName != null && GetView(viewName) != null)
                throw new InvalidOperationException("Region " + Name + " already holds a view named " + viewName + ".");

            var manager = createRegionManagerScope ? RegionManager?.CreateRegionManager() : RegionManager;
            if (view is DependencyObject d)
            {
                if (manager != null && (createRegionManagerScope || Regions.RegionManager.GetRegionManager(d) == null))
                    Regions.RegionManager.SetRegionManager(d, manager);
                RegionContext.GetObservableContext(d).Value = Context;
            }
            if (viewName != null) _names[view] = viewName;

            var index = _views.Count;
            while (index > 0 && SortComparison(_views[index - 1], view) > 0) index--;
            _views.Insert(index, view);
            return manager;
        }

        public virtual void Remove(object view)
        {
            if (!_views.Contains(view)) throw new ArgumentException("The view is not in region " + Name + ".");
            if (_active.Contains(view)) _active.Remove(view);
            _views.Remove(view);
            _names.Remove(view);
            if (view is DependencyObject d && ReferenceEquals(Regions.RegionManager.GetRegionManager(d), RegionManager))
                d.ClearValue(Regions.RegionManager.RegionManagerProperty);
        }

        public virtual void Activate(object view)
        {
            if (!_views.Contains(view)) throw new ArgumentException("The view is not in region " + Name + ".");
            if (_active.Contains(view)) return;
            _active.Add(view);
            SetActiveAware(view, true);
        }

        public virtual void Deactivate(object view)
        {
            if (_active.Remove(view)) SetActiveAware(view, false);
        }

        /// <summary>
        /// Activate and Deactivate set IsActive on the view and its view model directly; Prism 5
        /// does this in a region behaviour, and this stub's regions carry no behaviours.
        /// </summary>
        private static void SetActiveAware(object view, bool active)
        {
            if (view is IActiveAware a) a.IsActive = active;
            if (view is FrameworkElement fe && fe.DataContext is IActiveAware vm) vm.IsActive = active;
        }

        public object GetView(string viewName)
        {
            if (string.IsNullOrEmpty(viewName)) throw new ArgumentException("A view name is needed.", nameof(viewName));
            foreach (var pair in _names) if (pair.Value == viewName) return pair.Key;
            return null;
        }

        /// <summary>
        /// Keeps no navigation journal and never asks IConfirmNavigationRequest views or view
        /// models for consent, and views that lose activation stay in the region whatever their
        /// KeepAlive says, unlike Prism 5's navigation service and region member lifetime
        /// behaviour.
        /// </summary>
        public void RequestNavigate(Uri target, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));
            var context = new NavigationContext(this, target, navigationParameters);
            try
            {
                var name = NavigationContext.TargetOf(target);
                var view = _views.FirstOrDefault(v => (v.GetType().Name == name || v.GetType().FullName == name || GetView(name) == v)
                                                      && AwareOf(v).All(a => a.IsNavigationTarget(context)));
                if (view == null)
                {
                    view = ServiceLocator.Current.GetInstance<object>(name);
                    if (!_views.Contains(view)) Add(view);
                }

                foreach (var active in _active.ToArray())
                    foreach (var aware in AwareOf(active)) aware.OnNavigatedFrom(context);

                Activate(view);
                foreach (var aware in AwareOf(view)) aware.OnNavigatedTo(context);
                navigationCallback?.Invoke(new NavigationResult(context, true));
            }
            catch (Exception e)
            {
                navigationCallback?.Invoke(new NavigationResult(context, e));
            }
        }

        /// <summary>The view and its view model, where they take part in navigation.</summary>
        private static IEnumerable<INavigationAware> AwareOf(object view)
        {
            if (view is INavigationAware a) yield return a;
            if (view is FrameworkElement fe && fe.DataContext is INavigationAware vm && !ReferenceEquals(vm, view)) yield return vm;
        }

        private void Raise(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    /// <summary>A region whose views are all active.</summary>
    public class AllActiveRegion : Region
    {
        public override IRegionManager Add(object view, string viewName, bool createRegionManagerScope)
        {
            var manager = base.Add(view, viewName, createRegionManagerScope);
            base.Activate(view);
            return manager;
        }

        public override void Deactivate(object view) =>
            throw new InvalidOperationException("Views of an AllActiveRegion cannot be deactivated.");
    }

    /// <summary>A region with at most one active view.</summary>
    public class SingleActiveRegion : Region
    {
        public override void Activate(object view)
        {
            var current = ActiveViews.FirstOrDefault();
            if (current != null && current != view) Deactivate(current);
            base.Activate(view);
        }
    }

    public interface IRegionCollection : IEnumerable<IRegion>, INotifyCollectionChanged
    {
        IRegion this[string regionName] { get; }
        void Add(IRegion region);
        bool Remove(string regionName);
        bool ContainsRegionWithName(string regionName);
    }

    internal sealed class RegionCollection : IRegionCollection
    {
        private readonly List<IRegion> _regions = new List<IRegion>();
        private readonly RegionManager _owner;

        public RegionCollection(RegionManager owner) { _owner = owner; }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public IRegion this[string regionName] =>
            _regions.FirstOrDefault(r => r.Name == regionName)
            ?? throw new KeyNotFoundException("The region manager does not contain the " + regionName + " region.");

        public void Add(IRegion region)
        {
            if (region == null) throw new ArgumentNullException(nameof(region));
            if (region.Name == null) throw new InvalidOperationException("A region needs a name to be added.");
            if (ContainsRegionWithName(region.Name)) throw new ArgumentException("Region " + region.Name + " is already registered.");
            _regions.Add(region);
            region.RegionManager = _owner;
            // Filling a newly added region from the view registry happens right here; in Prism 5
            // that, and the reaction to later registrations, is the work of the auto-populate
            // region behaviour, not of the collection.
            _owner.Populate(region);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, region, _regions.Count - 1));
        }

        public bool Remove(string regionName)
        {
            var index = _regions.FindIndex(r => r.Name == regionName);
            if (index < 0) return false;
            var region = _regions[index];
            _regions.RemoveAt(index);
            region.RegionManager = null;
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, region, index));
            return true;
        }

        public bool ContainsRegionWithName(string regionName) => _regions.Any(r => r.Name == regionName);

        public IEnumerator<IRegion> GetEnumerator() => _regions.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }
        IRegionManager CreateRegionManager();
        IRegionManager AddToRegion(string regionName, object view);
        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);
        IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate);
        void RequestNavigate(string regionName, Uri source, Action<NavigationResult> navigationCallback);
        void RequestNavigate(string regionName, Uri source);
        void RequestNavigate(string regionName, string source, Action<NavigationResult> navigationCallback);
        void RequestNavigate(string regionName, string source);
        void RequestNavigate(string regionName, Uri target, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters);
        void RequestNavigate(string regionName, string target, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters);
        void RequestNavigate(string regionName, Uri target, NavigationParameters navigationParameters);
        void RequestNavigate(string regionName, string target, NavigationParameters navigationParameters);
    }

    public class RegionManager : IRegionManager
    {
        private readonly RegionCollection _regions;
        private IRegionViewRegistry _registry;

        public RegionManager() { _regions = new RegionCollection(this); }

        public IRegionCollection Regions => _regions;

        private IRegionViewRegistry Registry
        {
            get
            {
                if (_registry != null) return _registry;
                try { _registry = ServiceLocator.IsLocationProviderSet ? ServiceLocator.Current.GetInstance<IRegionViewRegistry>() : null; }
                catch (ActivationException) { }
                // With no locator provider, or one that cannot supply an IRegionViewRegistry, this
                // stub falls back to one registry shared by every manager; Prism 5 resolves the
                // registry from the service locator and has no such fallback.
                _registry = _registry ?? RegionViewRegistry.Shared;
                _registry.ContentRegistered += OnContentRegistered;
                return _registry;
            }
        }

        private void OnContentRegistered(object sender, ViewRegisteredEventArgs e)
        {
            if (_regions.ContainsRegionWithName(e.RegionName)) _regions[e.RegionName].Add(e.GetView());
        }

        /// <summary>Adds the views registered for a region when the region joins this manager.</summary>
        internal void Populate(IRegion region)
        {
            foreach (var view in Registry.GetContents(region.Name))
                if (!region.Views.Contains(view)) region.Add(view);
        }

        public IRegionManager CreateRegionManager() => new RegionManager();

        public IRegionManager AddToRegion(string regionName, object view)
        {
            Regions[regionName].Add(view);
            return this;
        }

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
        {
            Registry.RegisterViewWithRegion(regionName, viewType);
            return this;
        }

        public IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
        {
            Registry.RegisterViewWithRegion(regionName, getContentDelegate);
            return this;
        }

        public void RequestNavigate(string regionName, Uri source, Action<NavigationResult> navigationCallback) => RequestNavigate(regionName, source, navigationCallback, null);
        public void RequestNavigate(string regionName, Uri source) => RequestNavigate(regionName, source, r => { }, null);
        public void RequestNavigate(string regionName, string source, Action<NavigationResult> navigationCallback) => RequestNavigate(regionName, ToUri(source), navigationCallback, null);
        public void RequestNavigate(string regionName, string source) => RequestNavigate(regionName, ToUri(source), r => { }, null);
        public void RequestNavigate(string regionName, string target, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters) => RequestNavigate(regionName, ToUri(target), navigationCallback, navigationParameters);
        public void RequestNavigate(string regionName, Uri target, NavigationParameters navigationParameters) => RequestNavigate(regionName, target, r => { }, navigationParameters);
        public void RequestNavigate(string regionName, string target, NavigationParameters navigationParameters) => RequestNavigate(regionName, ToUri(target), r => { }, navigationParameters);

        public void RequestNavigate(string regionName, Uri target, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters)
        {
            if (navigationCallback == null) throw new ArgumentNullException(nameof(navigationCallback));
            if (!Regions.ContainsRegionWithName(regionName))
            {
                navigationCallback(new NavigationResult(new NavigationContext(null, target, navigationParameters), false));
                return;
            }
            Regions[regionName].RequestNavigate(target, navigationCallback, navigationParameters);
        }

        private static Uri ToUri(string source) => new Uri(source ?? throw new ArgumentNullException(nameof(source)), UriKind.RelativeOrAbsolute);

        // ---- attached properties ----

        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static void SetRegionName(DependencyObject regionTarget, string regionName) => regionTarget.SetValue(RegionNameProperty, regionName);
        public static string GetRegionName(DependencyObject regionTarget) => (string)regionTarget.GetValue(RegionNameProperty);

        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
            "RegionManager", typeof(IRegionManager), typeof(RegionManager),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits, (d, e) => TryCreate(d)));

        public static void SetRegionManager(DependencyObject target, IRegionManager value) => target.SetValue(RegionManagerProperty, value);
        public static IRegionManager GetRegionManager(DependencyObject target) => (IRegionManager)target.GetValue(RegionManagerProperty);

        public static readonly DependencyProperty RegionContextProperty = DependencyProperty.RegisterAttached(
            "RegionContext", typeof(object), typeof(RegionManager), new PropertyMetadata(null, OnRegionContextChanged));

        public static void SetRegionContext(DependencyObject target, object value) => target.SetValue(RegionContextProperty, value);
        public static object GetRegionContext(DependencyObject target) => target.GetValue(RegionContextProperty);

        private static readonly DependencyProperty CreatedRegionProperty = DependencyProperty.RegisterAttached(
            "CreatedRegion", typeof(IRegion), typeof(RegionManager), new PropertyMetadata(null));

        private static readonly List<WeakReference> Pending = new List<WeakReference>();

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(d)) return;
            lock (Pending) Pending.Add(new WeakReference(d));
            if (d is FrameworkElement fe) fe.Loaded += (s, a) => TryCreate(fe);
            TryCreate(d);
        }

        private static void OnRegionContextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d.GetValue(CreatedRegionProperty) is IRegion region) region.Context = e.NewValue;
        }

        /// <summary>Creates the regions whose hosts have since found a region manager.</summary>
        public static void UpdateRegions()
        {
            DependencyObject[] targets;
            lock (Pending) targets = Pending.Select(w => w.Target).OfType<DependencyObject>().ToArray();
            foreach (var target in targets) TryCreate(target);
        }

        private static void TryCreate(DependencyObject target)
        {
            var name = GetRegionName(target);
            if (name == null || target.GetValue(CreatedRegionProperty) != null) return;
            var manager = FindRegionManager(target);
            if (manager == null) return;

            IRegion region;
            if (manager.Regions.ContainsRegionWithName(name)) region = manager.Regions[name];
            else
            {
                region = RegionAdapterMappings.Current.GetMapping(target.GetType()).Initialize(target, name);
                manager.Regions.Add(region);
            }
            target.SetValue(CreatedRegionProperty, region);
            if (target.ReadLocalValue(RegionContextProperty) != DependencyProperty.UnsetValue) region.Context = GetRegionContext(target);
            lock (Pending) Pending.RemoveAll(w => w.Target == null || ReferenceEquals(w.Target, target));
        }

        private static IRegionManager FindRegionManager(DependencyObject target)
        {
            for (var d = target; d != null; d = LogicalTreeHelper.GetParent(d) ?? (d is System.Windows.Media.Visual ? System.Windows.Media.VisualTreeHelper.GetParent(d) : null))
            {
                var manager = GetRegionManager(d);
                if (manager != null) return manager;
            }
            return null;
        }
    }

    /// <summary>Gives each view an observable copy of its region's context.</summary>
    public static class RegionContext
    {
        private static readonly DependencyProperty ObservableRegionContextProperty = DependencyProperty.RegisterAttached(
            "ObservableRegionContext", typeof(ObservableObject<object>), typeof(RegionContext), new PropertyMetadata(null));

        public static ObservableObject<object> GetObservableContext(DependencyObject view)
        {
            if (view == null) throw new ArgumentNullException(nameof(view));
            var context = (ObservableObject<object>)view.GetValue(ObservableRegionContextProperty);
            if (context == null)
            {
                context = new ObservableObject<object>();
                view.SetValue(ObservableRegionContextProperty, context);
            }
            return context;
        }
    }

    // ---- view registry ----

    public class ViewRegisteredEventArgs : EventArgs
    {
        public ViewRegisteredEventArgs(string regionName, Func<object> getView) { RegionName = regionName; GetView = getView; }
        public string RegionName { get; private set; }
        public Func<object> GetView { get; private set; }
    }

    public interface IRegionViewRegistry
    {
        event EventHandler<ViewRegisteredEventArgs> ContentRegistered;
        IEnumerable<object> GetContents(string regionName);
        void RegisterViewWithRegion(string regionName, Type viewType);
        void RegisterViewWithRegion(string regionName, Func<object> getContentDelegate);
    }

    public class RegionViewRegistry : IRegionViewRegistry
    {
        internal static readonly RegionViewRegistry Shared = new RegionViewRegistry();
        private readonly List<KeyValuePair<string, Func<object>>> _entries = new List<KeyValuePair<string, Func<object>>>();

        /// <summary>
        /// A plain event here, so a registry keeps every region manager that subscribed to it
        /// alive; Prism 5's RegionViewRegistry holds its ContentRegistered handlers through weak
        /// references.
        /// </summary>
        public event EventHandler<ViewRegisteredEventArgs> ContentRegistered;

        public IEnumerable<object> GetContents(string regionName)
        {
            Func<object>[] makers;
            lock (_entries) makers = _entries.Where(e => e.Key == regionName).Select(e => e.Value).ToArray();
            return makers.Select(m => m()).ToList();
        }

        public void RegisterViewWithRegion(string regionName, Type viewType) =>
            RegisterViewWithRegion(regionName, () => CreateInstance(viewType));

        public void RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
        {
            lock (_entries) _entries.Add(new KeyValuePair<string, Func<object>>(regionName, getContentDelegate));
            ContentRegistered?.Invoke(this, new ViewRegisteredEventArgs(regionName, getContentDelegate));
        }

        /// <summary>
        /// With no locator provider set, this stub creates the view through Activator and its
        /// parameterless constructor; Prism 5's registry takes an IServiceLocator in its
        /// constructor and always resolves through it.
        /// </summary>
        protected virtual object CreateInstance(Type type) =>
            ServiceLocator.IsLocationProviderSet ? ServiceLocator.Current.GetInstance(type) : Activator.CreateInstance(type);
    }

    // ---- adapters ----

    public interface IRegionBehaviorFactory { }

    /// <summary>
    /// Empty in this stub, with no constructor arguments; Prism 5's RegionBehaviorFactory is built
    /// with an IServiceLocator and holds the default behaviours the bootstrapper registers.
    /// </summary>
    public class RegionBehaviorFactory : IRegionBehaviorFactory { }

    public interface IRegionAdapter
    {
        IRegion Initialize(object regionTarget, string regionName);
    }

    public abstract class RegionAdapterBase<T> : IRegionAdapter where T : class
    {
        protected RegionAdapterBase(IRegionBehaviorFactory regionBehaviorFactory) { RegionBehaviorFactory = regionBehaviorFactory; }

        protected IRegionBehaviorFactory RegionBehaviorFactory { get; set; }

        public IRegion Initialize(T regionTarget, string regionName)
        {
            if (regionName == null) throw new ArgumentNullException(nameof(regionName));
            var region = CreateRegion();
            region.Name = regionName;
            Adapt(region, regionTarget);
            AttachBehaviors(region, regionTarget);
            return region;
        }

        IRegion IRegionAdapter.Initialize(object regionTarget, string regionName) =>
            Initialize(regionTarget as T ?? throw new InvalidOperationException("Adapter for " + typeof(T).Name + " got a " + regionTarget?.GetType().Name + "."), regionName);

        /// <summary>
        /// Attaches nothing here; Prism 5's adapter base adds the factory's default behaviours to
        /// each new region, so the work those do, such as active-aware updates, auto-population and
        /// context sync, sits in Region, RegionCollection and RegionManager in this stub.
        /// </summary>
        protected virtual void AttachBehaviors(IRegion region, T regionTarget) { }
        protected abstract void Adapt(IRegion region, T regionTarget);
        protected abstract IRegion CreateRegion();
    }

    /// <summary>Shows the region's active view as the control's Content.</summary>
    public class ContentControlRegionAdapter : RegionAdapterBase<ContentControl>
    {
        public ContentControlRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory) : base(regionBehaviorFactory) { }

        protected override void Adapt(IRegion region, ContentControl regionTarget)
        {
            if (regionTarget.Content != null || BindingOperationsHasContent(regionTarget))
                throw new InvalidOperationException("A ContentControl that hosts a region must not have its own content.");
            region.ActiveViews.CollectionChanged += (s, e) => regionTarget.Content = region.ActiveViews.FirstOrDefault();
            region.Views.CollectionChanged += (s, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Add && !region.ActiveViews.Any()) region.Activate(e.NewItems[0]);
            };
        }

        private static bool BindingOperationsHasContent(ContentControl c) =>
            System.Windows.Data.BindingOperations.GetBinding(c, ContentControl.ContentProperty) != null;

        protected override IRegion CreateRegion() => new SingleActiveRegion();
    }

    /// <summary>Shows every view of the region as the control's items.</summary>
    public class ItemsControlRegionAdapter : RegionAdapterBase<ItemsControl>
    {
        public ItemsControlRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory) : base(regionBehaviorFactory) { }

        protected override void Adapt(IRegion region, ItemsControl regionTarget)
        {
            if (regionTarget.Items.Count > 0 || regionTarget.ItemsSource != null)
                throw new InvalidOperationException("An ItemsControl that hosts a region must not have its own items.");
            regionTarget.ItemsSource = region.Views;
        }

        protected override IRegion CreateRegion() => new AllActiveRegion();
    }

    public class RegionAdapterMappings
    {
        private readonly Dictionary<Type, IRegionAdapter> _mappings = new Dictionary<Type, IRegionAdapter>();

        /// <summary>The mappings the bootstrapper set up (one with the WPF adapters until then).</summary>
        public static RegionAdapterMappings Current { get; set; } = WithDefaults(new RegionBehaviorFactory());

        /// <summary>
        /// Maps only ContentControl and ItemsControl; Prism 5's bootstrapper also maps Selector to
        /// a SelectorRegionAdapter, so here a ListBox or TabControl host falls through GetMapping's
        /// base-type walk to the ItemsControl adapter and gets an AllActiveRegion, with no link
        /// between selection and the active view.
        /// </summary>
        public static RegionAdapterMappings WithDefaults(IRegionBehaviorFactory factory)
        {
            var mappings = new RegionAdapterMappings();
            mappings.RegisterMapping(typeof(ContentControl), new ContentControlRegionAdapter(factory));
            mappings.RegisterMapping(typeof(ItemsControl), new ItemsControlRegionAdapter(factory));
            return mappings;
        }

        public void RegisterMapping(Type controlType, IRegionAdapter adapter)
        {
            if (_mappings.ContainsKey(controlType)) throw new InvalidOperationException("A mapping for " + controlType.Name + " exists already.");
            _mappings[controlType] = adapter;
        }

        public IRegionAdapter GetMapping(Type controlType)
        {
            for (var t = controlType; t != null; t = t.BaseType)
                if (_mappings.TryGetValue(t, out var adapter)) return adapter;
            throw new KeyNotFoundException("No region adapter is registered for " + controlType.Name + ".");
        }
    }
}
