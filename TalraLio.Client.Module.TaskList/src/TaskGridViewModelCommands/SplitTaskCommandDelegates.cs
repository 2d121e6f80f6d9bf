/*
 * Exposes one ICommand that splits the single task selected in the task grid. A DelegateCommand,
 * built once on first use, wraps ExecuteMethodCallback and CanExecuteMethodCallback, and the
 * public CanExecute, Execute and CanExecuteChanged members forward to it. The enable check filters
 * on selection, status, triage and confidentiality, then chooses a helper by task type. The same
 * type test in ExecuteMethodCallback picks which helper's Action runs.
 */
using System;
using System.Linq;
using System.Windows.Input;
using TalraLio.Client.API.Model.Extensions;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Presentation;
using Microsoft.Practices.Prism.Commands;
using TalraLio.Client.Infrastructure.Helpers;
using TalraLio.Client.Infrastructure.Helpers.ActionHelpers;
using TalraLio.Client.Module.TaskList.TaskGridViewModelCommands.Interfaces;
using TalraLio.Client.Module.TaskList.ViewModel;
using TalraLio.NetCommon;

namespace TalraLio.Client.Module.TaskList.TaskGridViewModelCommands
{
    internal sealed class SplitTaskCommandDelegates : ISplitTaskCommandDelegates
    {
        /// <summary>
        /// Task type value that sends a task to the split-now helper. All other types go to the
        /// voice split helper.
        /// </summary>
        private const int SplitNowTaskType = TaskTypes.Now;

        /// <summary>
        /// Each Lazy resolves its target on the first read of Value, so building this object does
        /// not create the view model or either helper.
        /// </summary>
        private readonly Lazy<ITaskGridViewModel> _viewModel;
        private readonly Lazy<ISplitNowTaskHelper> _splitNowTaskHelper;
        private readonly Lazy<ISplitVoiceTaskHelper> _splitVoiceTaskHelper;
        private ICommand _commandDelegateComposite;

        public SplitTaskCommandDelegates(Lazy<ITaskGridViewModel> viewModel, Lazy<ISplitNowTaskHelper> splitNowTaskHelper, Lazy<ISplitVoiceTaskHelper> splitVoiceTaskHelper)
        {
            _viewModel = viewModel;
            _splitNowTaskHelper = splitNowTaskHelper;
            _splitVoiceTaskHelper = splitVoiceTaskHelper;
        }

        private ICommand Delegate
        {
            get
            {
                // Caching matters because handlers added through CanExecuteChanged attach to this
                // instance; a new DelegateCommand per access would lose those subscriptions.
                return _commandDelegateComposite ?? (_commandDelegateComposite = new DelegateCommand(ExecuteMethodCallback, CanExecuteMethodCallback));
            }
        }

        public void ExecuteMethodCallback()
        {
            // SingleOrDefault gives null on an empty selection but throws on two or more, so this
            // relies on the command only running after CanExecute has passed.
            var selectedTaskModel = _viewModel.Value.SelectedTasks.SingleOrDefault();
            if (selectedTaskModel == null)
            {
                return;
            }

            // The helper call runs synchronously between these flags. If it throws, IsLoading
            // stays true.
            _viewModel.Value.IsLoading = true;
            // A task whose TaskType equals SplitNowTaskType goes to the split-now helper. Any
            // other value, with no further check, goes to the voice split helper.
            if (selectedTaskModel.TaskModel.TaskType == SplitNowTaskType)
            {
                _splitNowTaskHelper.Value.Action(selectedTaskModel.TaskModel);
            }
            else
            {
                _splitVoiceTaskHelper.Value.Action(selectedTaskModel.TaskModel);
            }

            _viewModel.Value.IsLoading = false;
        }

        public bool CanExecuteMethodCallback()
        {
            // Exactly one task must be selected. ExecuteMethodCallback also checks this again
            // through SingleOrDefault.
            if (_viewModel.Value.SelectedTasks.Count != 1)
            {
                return false;
            }

            var selectedTask = _viewModel.Value.SelectedTasks.First().TaskModel;

            // A task that is already split or awaiting split cannot be split again. Triage and
            // confidential tasks are also excluded.
            if (selectedTask.Status.Id == TaskState.AwaitingSplit || selectedTask.Status.Id == TaskState.Split)
            {
                return false;
            }

            var taskType = selectedTask.TaskType;

            if (selectedTask.IsTriage() || selectedTask.Confidential)
            {
                return false;
            }

            if (taskType == SplitNowTaskType)
            {
                // Both checks must pass, and && skips IsActionVisible when VerifyFolderAndTask
                // returns false.
                return _splitNowTaskHelper.Value.VerifyFolderAndTask(_viewModel.Value.CurrentFolderType, selectedTask) && _splitNowTaskHelper.Value.IsActionVisible(_viewModel.Value.CurrentFolderType);
            }

            // For non-now tasks the current folder type is not consulted; only the voice helper's
            // task check decides.
            return _splitVoiceTaskHelper.Value.VerifyTask(selectedTask);
        }

        public bool CanExecute(object parameter)
        {
            // Prism's non-generic DelegateCommand ignores the parameter, since both callbacks take
            // none.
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
                Delegate.CanExecuteChanged += value;
            }

            remove
            {
                Delegate.CanExecuteChanged -= value;
            }
        }
    }
}
