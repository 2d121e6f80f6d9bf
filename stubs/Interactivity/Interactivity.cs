// Stand-in for the Blend SDK's System.Windows.Interactivity (Behavior<T>, Interaction.GetBehaviors/GetTriggers,
// TriggerBase<T>, TriggerAction<T>, EventTrigger, InvokeCommandAction): written from the calls in TalraLio's parts;
// behaviours attach and detach, and triggers run their actions, for real.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]
[assembly: XmlnsPrefix("http://schemas.microsoft.com/expression/2010/interactivity", "i")]

namespace System.Windows.Interactivity
{
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }
        void Attach(DependencyObject dependencyObject);
        void Detach();
    }

    /// <summary>Base of behaviours, triggers and actions: something attached to one element at a time.</summary>
    public abstract class AttachedObjectBase : Animatable, IAttachedObject
    {
        private readonly Type _associatedType;
        private DependencyObject _associatedObject;

        internal AttachedObjectBase(Type associatedType) { _associatedType = associatedType; }

        protected Type AssociatedType => _associatedType;

        DependencyObject IAttachedObject.AssociatedObject => _associatedObject;
        internal DependencyObject AssociatedDependencyObject => _associatedObject;

        public void Attach(DependencyObject dependencyObject)
        {
            if (ReferenceEquals(dependencyObject, _associatedObject)) return;
            if (_associatedObject != null) throw new InvalidOperationException(GetType().Name + " is already attached to another element.");
            if (dependencyObject != null && !_associatedType.IsInstanceOfType(dependencyObject))
                throw new InvalidOperationException(GetType().Name + " cannot attach to a " + dependencyObject.GetType().Name + ".");
            WritePreamble();
            _associatedObject = dependencyObject;
            WritePostscript();
            if (dependencyObject == null) return;
            AfterAttach();
            OnAttached();
        }

        public void Detach()
        {
            if (_associatedObject == null) return;
            OnDetaching();
            BeforeDetach();
            WritePreamble();
            _associatedObject = null;
            WritePostscript();
        }

        protected virtual void OnAttached() { }
        protected virtual void OnDetaching() { }
        internal virtual void AfterAttach() { }
        internal virtual void BeforeDetach() { }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public abstract class Behavior : AttachedObjectBase
    {
        internal Behavior(Type associatedType) : base(associatedType) { }

        protected DependencyObject AssociatedObject => AssociatedDependencyObject;
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T)) { }

        protected new T AssociatedObject => (T)AssociatedDependencyObject;
    }

    public abstract class TriggerAction : AttachedObjectBase
    {
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.Register("IsEnabled", typeof(bool), typeof(TriggerAction), new PropertyMetadata(true));

        internal TriggerAction(Type associatedType) : base(associatedType) { }

        public bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }

        protected DependencyObject AssociatedObject => AssociatedDependencyObject;

        internal void CallInvoke(object parameter)
        {
            if (IsEnabled) Invoke(parameter);
        }

        protected abstract void Invoke(object parameter);
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected TriggerAction() : base(typeof(T)) { }

        protected new T AssociatedObject => (T)AssociatedDependencyObject;
    }

    [ContentProperty("Actions")]
    public abstract class TriggerBase : AttachedObjectBase
    {
        private static readonly DependencyPropertyKey ActionsPropertyKey = DependencyProperty.RegisterReadOnly(
            "Actions", typeof(TriggerActionCollection), typeof(TriggerBase), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty ActionsProperty = ActionsPropertyKey.DependencyProperty;

        internal TriggerBase(Type associatedType) : base(associatedType)
        {
            SetValue(ActionsPropertyKey, new TriggerActionCollection());
        }

        public TriggerActionCollection Actions => (TriggerActionCollection)GetValue(ActionsProperty);

        /// <summary>
        /// Unlike the Blend SDK's TriggerBase, this stub has no PreviewInvoke event, so nothing can
        /// cancel an invocation before the actions run.
        /// </summary>
        protected void InvokeActions(object parameter)
        {
            foreach (var action in Actions.ToArray()) action.CallInvoke(parameter);
        }

        internal override void AfterAttach() => Actions.Attach(AssociatedDependencyObject);
        internal override void BeforeDetach() => Actions.Detach();
    }

    public abstract class TriggerBase<T> : TriggerBase where T : DependencyObject
    {
        protected TriggerBase() : base(typeof(T)) { }

        protected new T AssociatedObject => (T)AssociatedDependencyObject;
    }

    /// <summary>Runs its actions when the named event of the associated element is raised.</summary>
    public class EventTrigger : TriggerBase<DependencyObject>
    {
        /// <summary>
        /// Unlike the Blend SDK's EventTrigger, this property has no change callback. Setting
        /// EventName after the trigger is attached leaves the handler on the old event, so set it
        /// before attaching.
        /// </summary>
        public static readonly DependencyProperty EventNameProperty =
            DependencyProperty.Register("EventName", typeof(string), typeof(EventTrigger), new PropertyMetadata("Loaded"));

        private Delegate _handler;
        private EventInfo _event;

        public EventTrigger() { }
        public EventTrigger(string eventName) { EventName = eventName; }

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // This stub always listens on the element it is attached to. It has no SourceObject or
            // SourceName, which the Blend SDK's trigger offers for listening on another object.
            var source = AssociatedObject;
            _event = source.GetType().GetEvent(EventName) ?? throw new ArgumentException("No event " + EventName + " on " + source.GetType().Name + ".");
            var invoke = _event.EventHandlerType.GetMethod("Invoke");
            var parameters = invoke.GetParameters();
            if (parameters.Length != 2) throw new ArgumentException("Event " + EventName + " is not a (sender, args) event.");
            var method = typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);
            _handler = Delegate.CreateDelegate(_event.EventHandlerType, this, method);
            _event.AddEventHandler(source, _handler);
        }

        protected override void OnDetaching()
        {
            if (_event != null && _handler != null) _event.RemoveEventHandler(AssociatedObject, _handler);
            _event = null;
            _handler = null;
            base.OnDetaching();
        }

        private void OnEvent(object sender, EventArgs eventArgs) => InvokeActions(eventArgs);
    }

    /// <summary>Executes Command with CommandParameter when it can execute (the trigger's parameter is not passed on).</summary>
    public sealed class InvokeCommandAction : TriggerAction<DependencyObject>
    {
        /// <summary>
        /// Unlike the Blend SDK's InvokeCommandAction, this stub has no CommandName property, so
        /// the command can only come from Command.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(InvokeCommandAction), null);
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(InvokeCommandAction), null);

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        protected override void Invoke(object parameter)
        {
            if (AssociatedObject == null) return;
            var command = Command;
            var argument = CommandParameter;
            if (command != null && command.CanExecute(argument)) command.Execute(argument);
        }
    }

    /// <summary>A collection that attaches its items to the element it is attached to.</summary>
    public abstract class AttachableCollection<T> : FreezableCollection<T>, IAttachedObject where T : DependencyObject, IAttachedObject
    {
        private DependencyObject _associatedObject;
        private T[] _snapshot = new T[0];

        internal AttachableCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        public DependencyObject AssociatedObject => _associatedObject;

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var now = this.ToArray();
            foreach (var gone in _snapshot.Except(now)) if (_associatedObject != null) gone.Detach();
            foreach (var added in now.Except(_snapshot)) if (_associatedObject != null) added.Attach(_associatedObject);
            _snapshot = now;
        }

        public void Attach(DependencyObject dependencyObject)
        {
            if (ReferenceEquals(dependencyObject, _associatedObject)) return;
            if (_associatedObject != null) throw new InvalidOperationException("The collection is already attached.");
            _associatedObject = dependencyObject;
            foreach (var item in this) item.Attach(dependencyObject);
        }

        public void Detach()
        {
            foreach (var item in this) item.Detach();
            _associatedObject = null;
        }
    }

    public sealed class BehaviorCollection : AttachableCollection<Behavior>
    {
        protected override Freezable CreateInstanceCore() => new BehaviorCollection();
    }

    public sealed class TriggerCollection : AttachableCollection<TriggerBase>
    {
        protected override Freezable CreateInstanceCore() => new TriggerCollection();
    }

    public sealed class TriggerActionCollection : AttachableCollection<TriggerAction>
    {
        protected override Freezable CreateInstanceCore() => new TriggerActionCollection();
    }

    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new FrameworkPropertyMetadata(null, OnCollectionChanged));
        private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
            "ShadowTriggers", typeof(TriggerCollection), typeof(Interaction), new FrameworkPropertyMetadata(null, OnCollectionChanged));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection();
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }

        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            var triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection();
                obj.SetValue(TriggersProperty, triggers);
            }
            return triggers;
        }

        private static void OnCollectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (e.OldValue as IAttachedObject)?.Detach();
            (e.NewValue as IAttachedObject)?.Attach(d);
        }
    }
}
