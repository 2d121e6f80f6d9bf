/*
 * Mirrors progress events into bindable properties for the progress view and takes part in
 * application close through the global close command. A close attempt while work is unfinished is
 * cancelled and its shutdown callback kept. A finished event then raises RequestClose, runs that
 * callback, and runs the event's OnFinished callback at most once per instance.
 */
using System;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Presentation;

namespace TalraLio.Client.Infrastructure.Dialogs.ViewModel
{
    using System.Windows.Input;
    using TalraLio.Client.Common.Infrastructure.Helpers;
    using TalraLio.Client.Infrastructure.Commands;
    using TalraLio.Client.Infrastructure.Events;
    using Microsoft.Practices.Prism.Mvvm;
    using Microsoft.Practices.Prism.PubSubEvents;

    public class ProgressViewModel : BindableBase, IProgressViewModel
    {
        private bool _isIndeterminate;
        private int _progress;
        private int _progressMaximum;
        private string _actionText;
        private string _progressText;
        private ICommand _closeCommand;
        private Action _shutDownClient;
        /// <summary>
        /// _isShuttingDown blocks a second interception; _finished mirrors the latest event;
        /// _onFinishedHasRun is never reset.
        /// </summary>
        private bool _isShuttingDown, _finished, _onFinishedHasRun;

        #region Public Properties

        public ICommand CloseCommand
        {
            get
            {
                // Created lazily and cached, so the instance the constructor registers globally is
                // the one later returned here.
                return _closeCommand ?? (_closeCommand = new DelegateCommand<BeginShutdownEventArgs>(OnClose));
            }
        }

        public event Action RequestClose = () => { };

        private void OnClose(BeginShutdownEventArgs args)
        {
            // Intercepts only the first close that arrives while work is unfinished and that no
            // earlier handler has cancelled; otherwise the close proceeds untouched.
            if (args.CancelArgs != null && !args.CancelArgs.Cancel && !_isShuttingDown && !_finished &&
                args.PrepareShutdown != null)
            {
                // The close is cancelled and marked before PrepareShutdown runs, and the callback
                // is stored so a later finished event can complete the shutdown.
                args.CancelArgs.Cancel = _isShuttingDown = true;
                args.PrepareShutdown(args.CancelArgs);
                _shutDownClient = args.Callback;
            }
        }


        #endregion
        #region Constructor

        public ProgressViewModel(IEventAggregator eventAggregator, IThreadOptionProvider threadOptionProvider)
        {
            
            eventAggregator.GetEvent<ProgressEvent>().Subscribe(OnProgressUpdate, threadOptionProvider.UserInterface);
            // Registering with the static composite command makes each global close execution
            // reach this instance.
            GlobalClientCommands.CloseCommand.RegisterCommand(CloseCommand);
        }

        #endregion

        #region Privates and neccessities

        private void OnProgressUpdate(ProgressEventArgs args)
        {
            _finished = args.Finished;

            if (_finished)
            {
                RequestClose();
                if (_shutDownClient != null)
                {
                    _shutDownClient();
                }
                if (args.OnFinished != null && !_onFinishedHasRun)
                {
                    _onFinishedHasRun = true; // The callback may include showing the Progressview. This would result in an recurring and infinite loop.
                    args.OnFinished();
                }
            }
            else
            {
                ActionText = args.ActionText;
                ProgressText = args.ProgressText;

                // -1 switches to indeterminate mode and leaves Progress and ProgressMaximum at
                // their last values; maximum 100 with progress 40 sets determinate mode showing
                // both.
                if (args.ProgressMaximum == -1)
	            {
                    Indeterminate = true;
                }
                else
                {
                    Indeterminate = false;
                    Progress = args.Progress;
                    ProgressMaximum = args.ProgressMaximum;
                }
            }
        }

        #endregion

        #region Properties

        public bool Indeterminate
        {
            get { return _isIndeterminate; } 
            private set 
            { 
                // Only this setter checks for a change; the others notify on every assignment.
                if (value != _isIndeterminate) 
                { 
                    _isIndeterminate = value;
                    OnPropertyChanged(() => Indeterminate);
                } 
            } 
        }

        public int Progress
        {
            get { return _progress; }
            private set { _progress = value; OnPropertyChanged(() => Progress); }
        }
        public int ProgressMaximum
        {
            get { return _progressMaximum; }
            private set { _progressMaximum = value; OnPropertyChanged(() => ProgressMaximum); }
        }
        public string ActionText
        {
            get { return _actionText; }
            private set { _actionText = value; OnPropertyChanged(() => ActionText); }
        }
        public string ProgressText
        {
            get { return _progressText; }
            private set { _progressText = value; OnPropertyChanged(() => ProgressText); }
        }

        #endregion
    }
}
