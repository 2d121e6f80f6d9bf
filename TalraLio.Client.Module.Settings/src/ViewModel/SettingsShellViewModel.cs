/*
 * Backs the settings window itself. When the window loads, it hooks the global Save composite,
 * navigates to the requested or first visible settings page, and publishes SettingsOpenedEvent.
 * After each save it may show a restart notice and may keep the window open; otherwise it
 * publishes SettingsUpdatedEvent and raises RequestClose. On closing it runs the global Close
 * composite, asks for confirmation if a registered command cancelled, and publishes
 * SettingsClosedEvent only when the window really closes. Unloading detaches the save handler and
 * clears settings views from the content region.
 */
using System;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Commands;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Infrastructure.Interfaces;
using TalraLio.Client.Module.Settings.Interaction.Models;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TalraLio.Client.Module.Settings.Properties;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Module.Settings.ViewModel
{
    public class SettingsShellViewModel : BindableBase, ISettingsShellViewModel, ICloseable, IInteractionRequestAware
    {
        private ICommand _loadedCommand;
        private ICommand _unloadedCommand;
        private ICommand _closingCommand;

        private readonly IRegionManager _regionManager;
        private readonly IInteractionRequestService _interactionRequestService;
        private readonly IEventAggregator _eventAggregator;
        private bool _settingsChanged;
        /// <summary>
        /// Holds flags for one save or close cycle. Each flag is reset after OnSave or OnClosing
        /// acts on it, so it does not carry over to the next cycle.
        /// </summary>
        private SaveSettingsEventArgs _saveSettingsEventArgs;

        public SettingsShellViewModel(IRegionManager regionManager, IInteractionRequestService interactionRequestService, IEventAggregator eventAggregator)
        {
            _regionManager = regionManager;
            _interactionRequestService = interactionRequestService;
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Created on first access and then reused for the life of this view model.
        /// </summary>
        public SaveSettingsEventArgs SaveSettingsEventArgs => _saveSettingsEventArgs ?? (_saveSettingsEventArgs = new SaveSettingsEventArgs());
        public ICommand LoadedCommand
        {
            get { return _loadedCommand ?? (_loadedCommand = new DelegateCommand(OnLoaded)); }
        }

        public ICommand UnloadedCommand
        {
            get { return _unloadedCommand ?? (_unloadedCommand = new DelegateCommand(OnUnloaded)); }
        }

        public ICommand ClosingCommand
        {
            get { return _closingCommand ?? (_closingCommand = new DelegateCommand<CancelEventArgs>(OnClosing)); }
        }

        [ExcludeFromCodeCoverage]
        private void OnLoaded()
        {
            // Paired with the removal in OnUnloaded. Without that pairing, each load would add
            // another handler and OnSave would run once per load.
            GlobalSettingsCommands.SaveCommand.CommandExecuteCompleted += OnSave;

            if (_regionManager.Regions.ContainsRegionWithName(SettingsRegionNames.NavigationRegion))
            {
                var region = _regionManager.Regions[SettingsRegionNames.NavigationRegion];

                // Navigation is attempted only when the navigation region already holds views.
                if (region.Views != null && region.Views.Any())
                {
                    //If a notification has been raised and has a view type that we want to navigate to, then lets navigate to it.
                    var notification = Notification;
                    // Notification is set by the interaction host through
                    // IInteractionRequestAware. A settings navigation notification chooses which
                    // navigation view to open.
                    if (notification is ISettingsNavigationNotification navNotification)
                    {
                        // Matches on exact runtime type, so a subclass of NavigateToViewType is
                        // not found. If nothing matches, no navigation happens.
                        var viewModel = region.Views.OfType<FrameworkElement>().FirstOrDefault(m => m.GetType() == navNotification.NavigateToViewType)?.DataContext as TalraLio.Client.Infrastructure.Interfaces.ISettingsNavigationViewModel;
                        viewModel?.NavigateToFirstPage();
                    }
                    else
                    {
                        //Otherwise just navigate to the first view in the region.
                        foreach (UserControl view in region.Views)
                        {
                            var viewModel = view.DataContext as TalraLio.Client.Infrastructure.Interfaces.ISettingsNavigationViewModel;

                            // Hidden navigation view models are skipped. For example, with view A
                            // (IsVisible false) followed by view B (IsVisible true), only B
                            // navigates and the loop stops there.
                            if (viewModel != null && viewModel.IsVisible)
                            {
                                viewModel.NavigateToFirstPage();
                                break;
                            }
                        }
                    }
                }
            }
            
            _eventAggregator.GetEvent<SettingsOpenedEvent>().Publish(new SettingsOpenedEventArgs());
        }

        [ExcludeFromCodeCoverage]
        private void OnUnloaded()
        {
            GlobalSettingsCommands.SaveCommand.CommandExecuteCompleted -= OnSave;

            if (_regionManager.Regions.ContainsRegionWithName(SettingsRegionNames.ContentRegion))
            {
                var region = _regionManager.Regions[SettingsRegionNames.ContentRegion];

                // ToList copies the views first because region.Remove changes the collection being
                // enumerated.
                foreach (UserControl view in region.Views.ToList())
                {
                    var viewModel = view.DataContext as ISettingsContentViewModel;
                    if (viewModel != null)
                    {
                        // Only views with a settings content view model are removed; any other
                        // views stay in the region.
                        region.Remove(view);

                        if (viewModel.SaveCommand != null)
                        {
                            GlobalSettingsCommands.SaveCommand.UnregisterCommand(viewModel.SaveCommand);
                        }

                        if (viewModel.CloseCommand != null)
                        {
                            GlobalSettingsCommands.CloseCommand.UnregisterCommand(viewModel.CloseCommand);
                        }
                    }
                }
            }
        }

        private void OnSave()
        {
            // When the flag is set, the notice is shown once and the flag is then cleared.
            if (SaveSettingsEventArgs.DisplayRestartNotification)
            {
                var notification = new DetailedNotification
                {
                    Title = Resources.SettingsConfirmationTitle,
                    Caption = Resources.RestartRequiredCaption,
                    Content = Resources.RestartRequiredContent,
                    MessageType = MessageType.Information
                };

                _interactionRequestService.RaiseNotificationInteraction(NotificationRequest, notification);

                SaveSettingsEventArgs.DisplayRestartNotification = false;
            }

            // StopWindowClosure keeps the window open and skips the updated event. It is cleared
            // so that the next save behaves normally.
            if (SaveSettingsEventArgs.StopWindowClosure)
            {
                //reset the property
                SaveSettingsEventArgs.StopWindowClosure = false;
                return;
            }

            // Stays true for the rest of this view model's life and is reported in
            // SettingsClosedEvent.
            _settingsChanged = true; // Settings have been saved

            _eventAggregator.GetEvent<SettingsUpdatedEvent>()?.Publish(new SettingsUpdatedEventArgs());

            RequestClose();
        }

        /// <summary>
        /// Initialised with an empty delegate, so OnSave can call RequestClose() without a null
        /// check even when nothing has subscribed.
        /// </summary>
        public event Action RequestClose = delegate { };

        private void OnClosing(CancelEventArgs e)
        {
            //See if anything has registered to get close command
            if (GlobalSettingsCommands.CloseCommand.CanExecute(e))
            {
                // Registered close commands receive the same CancelEventArgs and can set Cancel to
                // ask for the window to stay open.
                GlobalSettingsCommands.CloseCommand.Execute(e);
            }

            if (e.Cancel)
            {
                var confirmation = new DetailedConfirmation
                {
                    Title = Resources.SettingsConfirmationTitle,
                    Caption = Resources.SettingsConfirmationCaption,
                    Content = Resources.SettingsConfirmationContent,
                    MessageType = MessageType.Error
                };

                _interactionRequestService.RaiseConfirmationInteraction(ConfirmationRequest, confirmation);

                // Confirming clears Cancel and lets the window close; declining keeps it open.
                e.Cancel = !confirmation.Confirmed;
            }

            if (!e.Cancel)
            {
                // Published only when the close goes ahead. The folder refresh flag is then reset
                // so it is not reported again on the next close.
                _eventAggregator.GetEvent<SettingsClosedEvent>().Publish(new SettingsClosedEventArgs {SettingsChanged = _settingsChanged, RequiresCurrentFolderRefresh = this.SaveSettingsEventArgs.RequiresCurrentFolderRefresh});
                SaveSettingsEventArgs.RequiresCurrentFolderRefresh = false;
            }
        }

        public IInteractionRequest NotificationRequest => GlobalSettingsInteraction.NotificationRequest;

        public IInteractionRequest ConfirmationRequest => GlobalSettingsInteraction.ConfirmationRequest;

        /// <summary>
        /// Set by the interaction host; OnLoaded reads it to pick the starting page.
        /// </summary>
        public INotification Notification { get; set; }

        public Action FinishInteraction { get; set; }
    }
}
