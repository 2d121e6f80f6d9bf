/*
 * Implements a command that asks the user to confirm cancelling a split task and then runs the
 * cancellation through a helper. ICommand calls are forwarded to a Prism DelegateCommand that is
 * created on first use. Its can-execute check requires exactly one selected task, a folder and
 * action right accepted by the helper, and a task the helper verifies. Execute only publishes a
 * ConfirmationEvent. Its callback re-checks the selection and the AwaitingSplit status, sets
 * IsLoading while the helper acts, and publishes an information notification unless a real error
 * code comes back.
 */
using System;
using System.Linq;
using System.Windows.Input;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Infrastructure.Helpers.ActionHelpers;
using TalraLio.Client.Module.TaskList.Properties;
using TalraLio.Client.Module.TaskList.TaskGridViewModelCommands.Interfaces;
using TalraLio.Client.Module.TaskList.ViewModel;
using TalraLio.Core;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.TaskList.TaskGridViewModelCommands
{
    internal sealed class CancelSplitTaskCommandDelegates : ICancelSplitTaskCommandDelegates
    {
        /// <summary>
        /// Lazy wrappers defer resolving the view model and helper until a command method first
        /// reads Value.
        /// </summary>
        private readonly Lazy<ITaskGridViewModel> _viewModel;
        private readonly IEventAggregator _eventAggregator;
        private readonly Lazy<ICancelSplitTaskHelper> _cancelSplitNowTaskHelper;
        private ICommand _commandDelegateComposite;

        public CancelSplitTaskCommandDelegates(Lazy<ITaskGridViewModel> viewModel, IEventAggregator eventAggregator, Lazy<ICancelSplitTaskHelper> cancelSplitNowTaskHelper)
        {
            _viewModel = viewModel;
            _eventAggregator = eventAggregator;
            _cancelSplitNowTaskHelper = cancelSplitNowTaskHelper;
        }

        private ICommand Delegate
        {
            get
            {
                // Created once and reused, so CanExecuteChanged subscribers and Execute calls all
                // reach the same DelegateCommand instance.
                return _commandDelegateComposite ?? (_commandDelegateComposite = new DelegateCommand(ExecuteMethodCallback, CanExecuteMethodCallback));
            }
        }

        public void ExecuteMethodCallback()
        {
            ConfirmationEvent cancelTaskConfirmation = _eventAggregator.GetEvent<ConfirmationEvent>();

            DetailedConfirmation confirmation = new DetailedConfirmation
                {
                    Title = Common.Infrastructure.Properties.Resources.ClientTitle,
                    Caption = Properties.Resources.CancelSplitTaskConfirmationTitle,
                    Content = Properties.Resources.CancelSplitTaskConfirmationDescription,
                    ConfirmLabel = Properties.Resources.Confirm,
                    CancelLabel = Properties.Resources.Cancel,
                    DefaultConfirmed = true,
                    MessageType = MessageType.Confirmation,
                    Callback = CancelSplitTaskExecuteMethodCallback
                };

            // Nothing is cancelled here; the work runs only in
            // CancelSplitTaskExecuteMethodCallback, invoked through the Callback by whoever
            // handles this event.
            cancelTaskConfirmation.Publish(confirmation);
        }

        public bool CanExecuteMethodCallback()
        {
            ITaskViewModel selectedTask;
            try
            {
                // Single throws InvalidOperationException for zero or several selected tasks,
                // which is turned into false; for example, two selected rows disable the command.
                selectedTask = _viewModel.Value.SelectedTasks.Single();
            }
            catch (InvalidOperationException)
            {
                return false;
            }

            // Folder and right checks come before the task check, and any failure disables the
            // command.
            if (!_cancelSplitNowTaskHelper.Value.VerifyFolder(_viewModel.Value.CurrentFolderType) || !_cancelSplitNowTaskHelper.Value.HasActionRight())
            {
                return false;
            }

            return _cancelSplitNowTaskHelper.Value.VerifyTask(selectedTask.TaskModel);
        }

        public bool CanExecute(object parameter)
        {
            return Delegate.CanExecute(parameter);
        }

        public void Execute(object parameter)
        {
            Delegate.Execute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            add
            {
                // Subscriptions are forwarded to the inner DelegateCommand, so raising its
                // CanExecuteChanged reaches controls bound to this object.
                Delegate.CanExecuteChanged += value;
            }

            remove
            {
                Delegate.CanExecuteChanged -= value;
            }
        }

        private void CancelSplitTaskExecuteMethodCallback(IConfirmation obj)
        {
            // A declined confirmation ends here with no action and no notification.
            if (!obj.Confirmed)
            {
                return;
            }

            // The selection is read again at confirm time, and the Count check avoids Single's
            // exception, so zero or several selected tasks end silently.
            var selectedTaskModel = _viewModel.Value.SelectedTasks.Count() == 1 ? _viewModel.Value.SelectedTasks.Single() : null;
            if (selectedTaskModel == null)
            {
                return;
            }

            // Only a task still in AwaitingSplit is sent to the helper, even though CanExecute
            // already passed.
            if (selectedTaskModel.TaskModel.Status.Id != PelriRo.DictationState.AwaitingSplit)
            {
                return;
            }

            _viewModel.Value.IsLoading = true;
            var errorCode = _cancelSplitNowTaskHelper.Value.Action(selectedTaskModel.TaskModel);
            _viewModel.Value.IsLoading = false;
            HandleCancelSplitOperationResult(errorCode);
        }

        private void HandleCancelSplitOperationResult(ErrorCode? errorCode)
        {
            // A real error code ends here without any notification. Only ErrorCode.None and a null
            // result go on to show a message.
            if (errorCode.HasValue && errorCode.Value != ErrorCode.None)
            {
                return;
            }

            string message;
            string title;
            // A null result is not equal to None, so it falls to the else branch and shows the
            // scheduled message.
            if (errorCode == ErrorCode.None)
            {
                message = Resources.CancelSplitOperationSuccessful;
                title = Resources.CancelSplitOperationSuccessfulCaption;
            }
            else
            {
                message = Resources.CancelSplitOperationScheduledToEWS;
                title = Resources.CancelSplitOperationScheduledToEWSCaption;
            }

            _eventAggregator.GetEvent<NotificationEvent>().Publish(new DetailedNotification
            {
                Title = Common.Infrastructure.Properties.Resources.ClientTitle,
                Caption = title,
                Content = message,
                MessageType = MessageType.Information
            });
        }
    }
}
