// Stand-in for Prism 5's InteractionRequestTrigger, PopupWindowAction and InvokeCommandAction (Microsoft.Practices.Prism.Interactivity):
// written from the XAML that hosts TalraLio's interaction requests. The trigger runs its actions when the bound
// request is raised; the action shows the request's notification in a window (a Window given as content is shown itself,
// a new one each time; the popup takes the region manager of the element it is attached to) and runs its callback when it closes.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.Regions;

namespace Microsoft.Practices.Prism.Interactivity.InteractionRequest
{
    /// <summary>Runs its actions with the request's <see cref="InteractionRequestedEventArgs"/> when SourceObject raises.</summary>
    public class InteractionRequestTrigger : TriggerBase<DependencyObject>
    {
        public static readonly DependencyProperty SourceObjectProperty =
            DependencyProperty.Register("SourceObject", typeof(object), typeof(InteractionRequestTrigger),
                new PropertyMetadata(null, (d, e) => ((InteractionRequestTrigger)d).OnSourceChanged(e.OldValue as IInteractionRequest, e.NewValue as IInteractionRequest)));

        public object SourceObject
        {
            get => GetValue(SourceObjectProperty);
            set => SetValue(SourceObjectProperty, value);
        }

        private void OnSourceChanged(IInteractionRequest oldRequest, IInteractionRequest newRequest)
        {
            if (oldRequest != null) oldRequest.Raised -= OnRaised;
            if (newRequest != null) newRequest.Raised += OnRaised;
        }

        private void OnRaised(object sender, InteractionRequestedEventArgs e) => InvokeActions(e);
    }
}

namespace Microsoft.Practices.Prism.Interactivity
{
    /// <summary>Executes Command with CommandParameter, or without one with the trigger's parameter (an event's args).</summary>
    public class InvokeCommandAction : TriggerAction<UIElement>
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(System.Windows.Input.ICommand), typeof(InvokeCommandAction), null);
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(InvokeCommandAction), null);

        public System.Windows.Input.ICommand Command
        {
            get => (System.Windows.Input.ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        protected override void Invoke(object parameter)
        {
            var command = Command;
            var argument = CommandParameter ?? parameter;
            if (command != null && command.CanExecute(argument)) command.Execute(argument);
        }
    }

    /// <summary>Shows the raised notification in a window, with WindowContent (or the notification's content) inside.</summary>
    public class PopupWindowAction : TriggerAction<FrameworkElement>
    {
        public static readonly DependencyProperty WindowContentProperty =
            DependencyProperty.Register("WindowContent", typeof(FrameworkElement), typeof(PopupWindowAction), null);
        public static readonly DependencyProperty IsModalProperty =
            DependencyProperty.Register("IsModal", typeof(bool), typeof(PopupWindowAction), null);
        public static readonly DependencyProperty CenterOverAssociatedObjectProperty =
            DependencyProperty.Register("CenterOverAssociatedObject", typeof(bool), typeof(PopupWindowAction), null);

        public FrameworkElement WindowContent
        {
            get => (FrameworkElement)GetValue(WindowContentProperty);
            set => SetValue(WindowContentProperty, value);
        }

        public bool IsModal
        {
            get => (bool)GetValue(IsModalProperty);
            set => SetValue(IsModalProperty, value);
        }

        public bool CenterOverAssociatedObject
        {
            get => (bool)GetValue(CenterOverAssociatedObjectProperty);
            set => SetValue(CenterOverAssociatedObjectProperty, value);
        }

        protected override void Invoke(object parameter)
        {
            if (!(parameter is InteractionRequestedEventArgs args)) return;
            var notification = args.Context;
            var content = WindowContent;
            // A window cannot sit inside another: a Window given as content (TalraLio's interaction views
            // are windows) is shown itself, a new one of its type for each request.
            var window = content is Window ? (Window)Activator.CreateInstance(content.GetType()) : new Window
            {
                Content = content ?? new ContentControl { Content = notification?.Content, Margin = new Thickness(8) },
                SizeToContent = SizeToContent.WidthAndHeight
            };
            if (content is Window) content = window;
            window.Title = notification?.Title ?? window.Title;
            window.DataContext = notification;
            var owner = Window.GetWindow(AssociatedObject);
            if (owner != null && owner.IsLoaded) window.Owner = owner; // WPF takes no owner that was never shown (the shell before login)
            window.WindowStartupLocation = CenterOverAssociatedObject ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen;
            if (window.Owner == null) window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            RegionManager.SetRegionManager(window, RegionManager.GetRegionManager(AssociatedObject));
            foreach (var aware in new[] { content as IInteractionRequestAware, content?.DataContext as IInteractionRequestAware })
            {
                if (aware == null) continue;
                aware.Notification = notification;
                aware.FinishInteraction = window.Close;
            }
            window.Closed += (s, e) =>
            {
                if (content != window) window.Content = null;
                args.Callback?.Invoke();
            };
            if (IsModal) window.ShowDialog();
            else window.Show();
        }
    }
}
