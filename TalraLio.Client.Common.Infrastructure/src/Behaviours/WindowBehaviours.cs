/*
 * Lets a UserControl run an ICommand when its hosting Window is closing. The command receives the
 * CancelEventArgs, so it can cancel the close. The window is looked up on each Loaded, because a
 * control only has a window once it is in one.
 */
namespace TalraLio.Client.Common.Infrastructure.Behaviours
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    [ExcludeFromCodeCoverage]
    public class WindowBehaviours
    {
        #region Static Fields

        public static DependencyProperty WindowClosingCommandProperty =
            DependencyProperty.RegisterAttached(
                "WindowClosingCommand",
                typeof(ICommand),
                typeof(WindowBehaviours),
                new FrameworkPropertyMetadata(AttachClosingCommand));

        #endregion


        #region Methods

        public static void SetWindowClosingCommand(DependencyObject d, ICommand command)
        {
            d.SetValue(WindowClosingCommandProperty, command);
        }

        private static void AttachClosingCommand(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as UserControl;

            // Targets other than a UserControl are silently ignored.
            if (control == null)
            {
                return;
            }

            ICommand oldCommand = e.OldValue as ICommand;
            ICommand newCommand = e.NewValue as ICommand;

            // Wiring happens only when a command is first set on an unset property; later
            // replacement or clearing adds and removes nothing.
            if (oldCommand != null || newCommand == null)
            {
                return;
            }

            // Captured by the Loaded closure, this remembers the window hooked last, so loading
            // into a different window moves the handler instead of adding a second one.
            Window attachedWindow = null;
            // The command is captured here, so this handler keeps running the first command even
            // if the property later changes.
            CancelEventHandler closingHandler = (o, cancelEventArgs) => { newCommand.Execute(cancelEventArgs); };

            control.Loaded += (sender, args) =>
            {
                var window = Window.GetWindow(control);

                if (window == null)
                {
                    return;
                }

                if (attachedWindow != null)
                {
                    attachedWindow.Closing -= closingHandler;
                }

                attachedWindow = window;
                window.Closing += closingHandler;
            };
        }


        #endregion
    }
}
