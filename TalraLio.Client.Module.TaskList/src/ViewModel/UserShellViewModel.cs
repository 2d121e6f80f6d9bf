/*
 * Drives the edit-user shell window through its Loaded, Unloaded and Closing commands. Loading
 * hooks OnSave to the completion of the global save command and navigates the first visible
 * navigation view to its first page. Unloading unhooks OnSave, removes the content views and
 * unregisters their save and close commands. Closing runs the global close command and asks the
 * user for confirmation if it cancels. After a save completes, the user's changes are saved, and
 * the window is closed only on success. A result event carrying the error code is published either
 * way.
 */
namespace TalraLio.Client.Module.TaskList.ViewModel
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Input;
    using System.ComponentModel;

    using Common;
    using Client.Common.Infrastructure;
    using Client.Common.Infrastructure.Interfaces;
    using Client.Common.Infrastructure.Helpers;
    using Client.Common.Infrastructure.Interaction;
    using Client.Common.Infrastructure.Interaction.Models;
    using Client.Infrastructure;
    using Client.Infrastructure.Events;
    using Client.Infrastructure.Commands;

    using Properties;
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.Regions;
    using Microsoft.Practices.Prism.PubSubEvents;
    using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

    using ErrorCode = TalraLio.Core.ErrorCode;

    public class UserShellViewModel : IUserShellViewModel
    {
        readonly IUserViewModel _userViewModel;
        readonly IRegionManager _regionManager;
        readonly IInteractionRequestService _interactionRequestService;

        readonly IEventAggregator _eventAggregator;
        readonly ICursorManager _cursorManager;
        ICommand _loadedCommand;
        ICommand _unloadedCommand;
        ICommand _closingCommand;
        IInteractionRequest _confirmationRequest;

        /// <summary>
        /// Starts with an empty handler so RequestClose() can be invoked without a null check.
        /// </summary>
        public event Action RequestClose = () => { };

        public UserShellViewModel(
            IUserViewModel userViewModel,
            IRegionManager regionManager,
            IInteractionRequestService interactionRequestService,
            IEventAggregator eventAggregator,
            ICursorManager cursorManager)
        {
            _userViewModel = userViewModel;

            _regionManager = regionManager;
            _interactionRequestService = interactionRequestService;
            _eventAggregator = eventAggregator;
            _cursorManager = cursorManager;
        }

        public ICommand LoadedCommand
        {
            // This command and the two below are created on first access and reused afterwards.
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

        public IInteractionRequest ConfirmationRequest
        {
            get
            {
                // Created once and reused for every confirmation raised from OnClosing.
                return _confirmationRequest ?? (_confirmationRequest = new InteractionRequest<IConfirmation>());
            }
        }

        [ExcludeFromCodeCoverage]
        void OnLoaded()
        {
            // The wait cursor is disposed when the using block ends, including the early return
            // below.
            using (_cursorManager.ShowWaitCursor())
            {
                GlobalEditUserCommands.SaveCommand.CommandExecuteCompleted += OnSave;

                var regionNavigation = _regionManager.Regions[EditUserRegionNames.NavigationRegion];
                if (regionNavigation.Views != null && regionNavigation.Views.Any())
                {
                    foreach (var navigationView in regionNavigation.Views)
                    {
                        // Each navigation view must be a UserControl or the cast throws; only a
                        // visible IUserNavigationViewModel context is used, and the first one
                        // found ends the loop.
                        var model = ((UserControl)navigationView).DataContext as IUserNavigationViewModel;
                        if (model != null && model.IsVisible)
                        {
                            model.NavigateToFirstPage();
                            return;
                        }
                    }
                }
            }
        }

        [ExcludeFromCodeCoverage]
        void OnUnloaded()
        {
            GlobalEditUserCommands.SaveCommand.CommandExecuteCompleted -= OnSave;

            var region = _regionManager.Regions[EditUserRegionNames.ContentRegion];
            // ToList takes a copy first, because views are removed from the region inside the
            // loop.
            foreach (UserControl view in region.Views.ToList())
            {
                var viewModel = view.DataContext as IUserContentViewModel;
                if (viewModel != null)
                {
                    // Only views whose DataContext is an IUserContentViewModel are removed and
                    // have their commands unregistered.
                    region.Remove(view);

                    if (viewModel.SaveCommand != null)
                    {
                        GlobalEditUserCommands.SaveCommand.UnregisterCommand(viewModel.SaveCommand);
                    }

                    if (viewModel.CloseCommand != null)
                    {
                        GlobalEditUserCommands.CloseCommand.UnregisterCommand(viewModel.CloseCommand);
                    }
                }
            }
        }

        void OnClosing(CancelEventArgs e)
        {
            // The global close command receives the same CancelEventArgs, so a registered close
            // command can set Cancel.
            if (GlobalEditUserCommands.CloseCommand.CanExecute(e))
            {
                GlobalEditUserCommands.CloseCommand.Execute(e);
            }

            // A cancel asks the user instead of simply blocking: confirming clears Cancel and the
            // window closes, declining keeps it open.
            if (e.Cancel)
            {
                var confirmation = new DetailedConfirmation
                {
                    Title = Resources.TalraLioHub,
                    Caption = Resources.EditUserConfirmationCaption,
                    Content = Resources.EditUserConfirmationContent,
                    MessageType = MessageType.Question
                };

                _interactionRequestService.RaiseConfirmationInteraction(ConfirmationRequest, confirmation);

                // Confirmed is read immediately after the interaction is raised, so the answer
                // must be set by the time that call returns.
                e.Cancel = !confirmation.Confirmed;
            }
        }

        void OnSave()
        {
            // Stays NoError unless SaveChanges throws a ClientException. The finally block
            // publishes whichever code is current, and RequestClose runs only when SaveChanges
            // returns.
            ErrorCode errorCode = ErrorCode.NoError;

            try
            {
                _userViewModel.SaveChanges();

                RequestClose();
            }
            catch (ClientException e)
            {
                errorCode = e.ErrorCode;
            }
            finally
            {
                _eventAggregator.GetEvent<UserUpdateResultEvent>().Publish(new UserUpdateResultEventArgs(errorCode));
            }
        }
    }
}
