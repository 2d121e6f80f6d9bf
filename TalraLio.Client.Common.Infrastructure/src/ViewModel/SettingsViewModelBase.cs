/*
 * Base for settings content view models. A Modified flag drives whether Save can run and whether
 * both commands are active. Settings opened and closed events from the event aggregator drive
 * refresh and cleanup. On open, Refresh runs and the flag is reset. On close, SettingsClosed runs,
 * the flag is reset and both subscriptions are removed, so a later open no longer reaches this
 * instance. Derived classes implement Save and set Modified when data changes.
 */
using System.ComponentModel;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using System.Windows.Input;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using TalraLio.Client.Common.Infrastructure.Commands;

namespace TalraLio.Client.Common.Infrastructure.ViewModel
{
    /// <summary>
    /// Base class for any settings content view models
    /// </summary>
    public abstract class SettingsViewModelBase : BindableBase, ISettingsContentViewModel
    {
        private DelegateCommand<CancelEventArgs> _closeCommand;
        private DelegateCommand<SaveSettingsEventArgs> _saveCommand;
        private bool _modified;
        protected IEventAggregator EventAggregator;

        protected SettingsViewModelBase(IEventAggregator eventAggregator)
        {
            EventAggregator = eventAggregator;
            // Subscribe reads EventAggregator, so it must be assigned first.
            Subscribe();
            // _modified already starts false, so this raises nothing.
            Modified = false;
        }

        /// <summary>
        /// Created on first read; by default CanSave allows saving only while there are unsaved
        /// changes.
        /// </summary>
        public ICommand SaveCommand => _saveCommand ??
                                       (_saveCommand = new DelegateCommand<SaveSettingsEventArgs>(OnSave, CanSave));

        public ICommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand<CancelEventArgs>(OnClose));

        /// <summary>
        /// Override this for custom determination of whether the save is allowed (e.g. some items are valid 
        /// others not)
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        protected virtual bool CanSave(SaveSettingsEventArgs args)
        {
            return Modified;
        }

        protected bool Modified
        {
            get { return _modified; }
            set
            {
                // Only a real change acts: save availability is re-queried and both commands'
                // IsActive follow the flag. Reading the command properties here also creates them.
                if (_modified != value)
                {
                    _modified = value;
                    SaveCommand.RaiseCanExecuteChanged<SaveSettingsEventArgs>();
                    ((DelegateCommand<SaveSettingsEventArgs>)SaveCommand).IsActive = value;
                    ((DelegateCommand<CancelEventArgs>)CloseCommand).IsActive = value;
                }
            }
        }

        public IInteractionRequest NotificationRequest
        {
            // Both requests come from the static GlobalSettingsInteraction rather than from this
            // instance.
            get { return GlobalSettingsInteraction.NotificationRequest; }
        }

        public IInteractionRequest ConfirmationRequest
        {
            get { return GlobalSettingsInteraction.ConfirmationRequest; }
        }

        protected abstract void Save(SaveSettingsEventArgs args);
     
        private void OnSettingsOpened(SettingsOpenedEventArgs obj)
        {
            // Refresh runs before the reset, so a Refresh that sets Modified while reloading is
            // cleared afterwards.
            Refresh();
            Modified = false;
        }

        private void OnSettingsClosed(SettingsClosedEventArgs args)
        {
            SettingsClosed();
            Modified = false;
            Unsubscribe();
        }

        private void Subscribe()
        {
            EventAggregator.GetEvent<SettingsOpenedEvent>().Subscribe(OnSettingsOpened);
            EventAggregator.GetEvent<SettingsClosedEvent>().Subscribe(OnSettingsClosed);
        }

        /// <summary>
        /// Overrides should call the base so that both settings events are released.
        /// </summary>
        protected virtual void Unsubscribe()
        {
            EventAggregator.GetEvent<SettingsOpenedEvent>().Unsubscribe(OnSettingsOpened);
            EventAggregator.GetEvent<SettingsClosedEvent>().Unsubscribe(OnSettingsClosed);
        }

        /// <summary>
        /// Override this for custom 'closure' instructions
        /// </summary>
        protected virtual void SettingsClosed()
        {
        }

        protected virtual void Refresh()
        {
            // Derived classes must implement if buffering is required
        }

        protected virtual void Close(CancelEventArgs cancelEventArgs)
        {
            // Derived classes must implement if special close functionality is required
        }

        private void OnSave(SaveSettingsEventArgs args)
        {
            Save(args);
        }

        private void OnClose(CancelEventArgs args)
        {
            // Close runs first, so a derived class can save or discard and clear Modified; if
            // changes remain, the close is cancelled.
            Close(args);
            if (Modified)
            {
                args.Cancel = true;
            }
        }
    }
}
