/*
 * Coordinates the recorder's main view: it tracks whether the detail area is expanded and whether
 * the user holds the profiling right, and it drives the auto-hide side panels in response to
 * aggregator events. Expand/collapse, toggle, hide and add-in events are all subscribed with the
 * UserInterface thread option, so their handlers change bound properties and panels on that
 * option's thread. Rights changes come through RightsModified, and context change requests close
 * the details. The panel service is looked up lazily from a service container created on first
 * access. Assigning a null CurrentTask closes the details and unpins every panel.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Infrastructure.Interfaces;
using TalraLio.Client.Models;
using TalraLio.Client.Module.Recorder.Events;
using TalraLio.NetCommon;
using DevExpress.Mvvm;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.Recorder.ViewModel
{
    public class RecorderViewViewModel : BindableBase, IRecorderViewViewModel, ISupportServices
    {
        private readonly IRecorderContextManager _recorderContextManager;
        private readonly IEventAggregator _eventAggregator;
        private readonly IUserRightService _userRightService;

        private ITaskViewModel _task;
        private bool _detailsActive;
        private bool _hasProfilingRight;
        private IAutoHidePanelService _autoHidePanelService;
        private IServiceContainer _serviceContainer;

        public RecorderViewViewModel(
            IRecorderContextManager recorderContextManager,
            IEventAggregator eventAggregator,
            IThreadOptionProvider threadOptionProvider,
            ISession session)
        {
            _recorderContextManager = recorderContextManager;
            _eventAggregator = eventAggregator;
            _userRightService = session.GetService<IUserRightService>();
            // Recomputes HasProfilingRight whenever rights change, so the flag does not stay fixed
            // at its constructor value.
            _userRightService.RightsModified += CheckUserHasProfilingRight;
            _eventAggregator.GetEvent<ExpandCollapseEvent>().Subscribe(OnExpandCollapse, threadOptionProvider.UserInterface);
            _eventAggregator.GetEvent<TogglePanelEvent>().Subscribe(OnTogglePanel, threadOptionProvider.UserInterface);
            _eventAggregator.GetEvent<HidePanelEvent>().Subscribe(OnHidePanel, threadOptionProvider.UserInterface);
            _eventAggregator.GetEvent<AddInEvent<IAutoHidePanelAware>>().Subscribe(OnAddInsEvent, threadOptionProvider.UserInterface);

            // Evaluated before the first add-in event can arrive, because OnAddInsEvent reads
            // HasProfilingRight.
            CheckUserHasProfilingRight(null);

            _recorderContextManager.ContextChangeRequested += RecorderContextManager_ContextChangeRequested;
        }

        public bool HasProfilingRight
        {
            get
            {
                return _hasProfilingRight;
            }
            set
            {
                _hasProfilingRight = value;
                OnPropertyChanged(() => HasProfilingRight);
            }
        }

        private void CheckUserHasProfilingRight(object sender)
        {
            HasProfilingRight = _userRightService.UserHasRight(PelriRo.UserRights.ProfileVoiceFiles);

        }

        /// <summary>
        /// PinOpen true pins the panel identified by PanelId; false unpins that same panel.
        /// </summary>
        private void OnTogglePanel(TogglePanelEventArgs eventArgs)
        {
            if (eventArgs.PinOpen)
            {
                AutoHidePanelService.PinPanel(eventArgs.PanelId);
            }
            else
            {
                AutoHidePanelService.UnpinPanel(eventArgs.PanelId);
            }
        }

        /// <summary>
        /// All three conditions must hold: a draft task, at least one add-in and the profiling
        /// right. For example, a non-draft task with two add-ins pins nothing.
        /// </summary>
        private void OnAddInsEvent(AddInEventArgs<IAutoHidePanelAware> args)
        {
            if (CurrentTask is IDraftTaskViewModel && args.AddIns.Count > 0 && HasProfilingRight)
            {
                AutoHidePanelService.PinFirstPanel(Dock.Left);
            }
        }

        /// <summary>
        /// PanelsToHide is passed through in both branches, so Hide only chooses between hiding and
        /// showing the same set.
        /// </summary>
        private void OnHidePanel(HidePanelEventArgs eventArgs)
        {
            if (eventArgs.Hide)
            {
                AutoHidePanelService.HideAllPanels(eventArgs.PanelsToHide);
            }
            else
            {
                AutoHidePanelService.ShowAllPanels(eventArgs.PanelsToHide);
            }

        }

        /// <summary>
        /// Null args are ignored, and only Detail-area events apply. Expand opens the details; any
        /// other direction closes them.
        /// </summary>
        private void OnExpandCollapse(ExpandCollapseEventArgs args)
        {
            if (args == null)
            {
                return;
            }

            if (args.Area == Area.Detail)
            {
                DetailsActive = args.Direction == Direction.Expand;
            }
        }

        /// <summary>
        /// Any context change request closes the details, whatever the sender or arguments.
        /// </summary>
        private void RecorderContextManager_ContextChangeRequested(object sender, ContextChangeEventArgs e)
        {
            DetailsActive = false;
        }

        public bool DetailsActive
        {
            get
            {
                return _detailsActive;
            }
            set
            {
                _detailsActive = value;
                OnPropertyChanged(() => DetailsActive);
            }
        }

        public ITaskViewModel CurrentTask
        {
            get
            {
                return _task;
            }
            // The order matters: the right is rechecked first, then a null task clears details and
            // unpins panels, and subscribers are notified only after these side effects.
            set
            {
                _task = value;
                CheckUserHasProfilingRight(null);
                if (_task == null)
                {
                    DetailsActive = false;
                    AutoHidePanelService.UnpinAllPanels();
                }
                OnPropertyChanged(() => CurrentTask);
            }
        }

        /// <summary>
        /// Resolved on first use and cached. If the lookup returns null, the next access retries
        /// it. PreferLocal looks in this view model's own container before any parent container.
        /// </summary>
        public IAutoHidePanelService AutoHidePanelService
        { 
            get 
            { 
                if (_autoHidePanelService == null) 
                    _autoHidePanelService = ServiceContainer.GetService<IAutoHidePanelService>(ServiceSearchMode.PreferLocal); 
                return _autoHidePanelService; 
            } 
        }

        /// <summary>
        /// A container bound to this view model is created on the first read when none was set. A
        /// container set after AutoHidePanelService has been cached does not replace the cached
        /// service.
        /// </summary>
        [ExcludeFromCodeCoverage]
        protected internal IServiceContainer ServiceContainer
        {
            get
            {
                if (_serviceContainer == null)
                {
                    return _serviceContainer = new ServiceContainer(this); 
                }

                return _serviceContainer;
            }
            set { _serviceContainer = value; }
        }

        /// <summary>
        /// The explicit implementation hands ISupportServices the same container instance that the
        /// public property returns.
        /// </summary>
        IServiceContainer ISupportServices.ServiceContainer
        {
            get { return ServiceContainer; }
        }
    }
}
