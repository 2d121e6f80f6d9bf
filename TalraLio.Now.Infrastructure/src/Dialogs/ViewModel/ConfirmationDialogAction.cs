/*
 * Prism interaction-request trigger action that shows an AlwaysOnTopConfirmation as a modal
 * ConfirmationDialog and runs the request's callback when the window closes. Parameters that are
 * not InteractionRequestedEventArgs, or whose context is another notification type, are ignored.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using TalraLio.Client.Common.Infrastructure.NotificationTypes;
using TalraLio.Now.Infrastructure.Dialogs.Views;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using System.Windows.Interactivity;

namespace TalraLio.Now.Infrastructure.Dialogs.ViewModel
{
    public class ConfirmationDialogAction : TriggerAction<FrameworkElement>
    {
        [ExcludeFromCodeCoverage]
        protected override void Invoke(object parameter)
        {
            var args = parameter as InteractionRequestedEventArgs;
            if (args != null)
            {
                var notification = args.Context as AlwaysOnTopConfirmation;
                if (notification != null)
                {
                    var window = new ConfirmationDialog
                    {
                        DataContext = notification,
                        Width = notification.DialogWidth
                    };
                    // Declared as null first so the lambda can refer to itself and detach after
                    // the single Closed event, which runs the callback once.
                    EventHandler closeHandler = null;
                    closeHandler = (sender, e) =>
                    {
                        window.Closed -= closeHandler;
                        args.Callback();
                    };

                    window.Closed += closeHandler;

                    try
                    {
                        // ShowDialog blocks until the window closes; any exception it throws is
                        // swallowed here.
                        window.ShowDialog();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }
}
