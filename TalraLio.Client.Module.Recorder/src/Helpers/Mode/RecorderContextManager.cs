/*
 * Tracks the current recorder context and drives each context switch through four events raised in
 * a fixed order: requested, pre-changing, changing, changed. Switches arrive as
 * RecorderContextEvent messages. The manager's own ContextChanging handler stores the new context,
 * loads and activates the region views for it, and pushes it to every registered layout view.
 * Views are held by weak reference under a lock and are pruned once collected. The profiling
 * add-in panel is moved between regions to match the context, both on switches and when the add-in
 * is added.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Constants;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Infrastructure;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Infrastructure.Interfaces;
using TalraLio.Client.Module.Recorder.View;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.Recorder.Helpers.Mode
{
    public class RecorderContextManager : IRecorderContextManager
    {
        private readonly IRecorderRegionHelper _recorderRegionHelper;
        /// <summary>
        /// Weak references let registered views be garbage collected without calling Unregister.
        /// Dead entries are removed during the next EnterContext.
        /// </summary>
        private readonly IList<WeakReference<IRecorderLayoutView>> _registeredViews;
        private readonly IRecorderRegionManager _recorderRegionManager;
        private readonly IDispatcherProvider _dispatcherProvider;

        /// <summary>
        /// Holds the enum's default value until the first ContextChanging runs, so views registered
        /// before any switch receive that default.
        /// </summary>
        private RecorderContext _currentContext;

        private readonly object _lock = new object();

        public RecorderContextManager(IEventAggregator eventAggregator,
            IRecorderRegionHelper recorderRegionHelper,
            IRecorderRegionManager recorderRegionManager,
            IDispatcherProvider dispatcherProvider)
        {
            _recorderRegionManager = recorderRegionManager;
            _recorderRegionHelper = recorderRegionHelper;
            _dispatcherProvider = dispatcherProvider;
            _registeredViews = new List<WeakReference<IRecorderLayoutView>>();

            eventAggregator.GetEvent<RecorderContextEvent>().Subscribe(OnContextChanged);
            eventAggregator.GetEvent<AddInEvent<IAutoHidePanelAware>>().Subscribe(OnAddInsEvent);

            // This handler is attached in the constructor, so it precedes any handler added later.
            // Later ContextChanging subscribers therefore see _currentContext and the views
            // already switched.
            ContextChanging += RecorderContextManager_ContextChanging;
        }

        public event EventHandler<ContextChangeEventArgs> ContextChangeRequested;
        public event EventHandler<ContextChangeEventArgs> PreContextChanging;
        public event EventHandler<ContextChangeEventArgs> ContextChanging;
        public event EventHandler<ContextChangeEventArgs> ContextChanged;

        public RecorderContext CurrentContext
        { 
            get { return _currentContext; }
        }

        private void OnAddInsEvent(AddInEventArgs<IAutoHidePanelAware> obj)
        {
            // Only the Added event is handled. When the profiling add-in appears, it is placed in
            // the region matching the current context, because no context switch has moved it yet.
            if (obj.Event == AddInEventType.Added)
            {
                // Check for the profiling add in
                if (obj.AddIns.Exists(x => x.ViewId == AddInConstants.Profiling.TalraLioAddInId.ToString()))
                {
                    // The profiling panel must match where we currently are
                    MoveProfilingPanelIfNeeded(_currentContext);
                }
            }
        }

        public void Register(IRecorderLayoutView recorderView)
        {
            lock (_lock)
            {
                var reference = LocateRegisteredView(recorderView);

                if (reference != null)
                    return;

                // A late-registering view is brought into the current mode at once, since it
                // missed earlier switches.
                if (recorderView.LayoutMode != _currentContext)
                {
                    recorderView.LayoutMode = _currentContext;
                }

                // Registration is by reference identity through LocateRegisteredView, so
                // registering the same instance twice adds it once.
                _registeredViews.Add(new WeakReference<IRecorderLayoutView>(recorderView));
            }
        }

        public void Unregister(IRecorderLayoutView recorderView)
        {
            lock (_lock)
            {
                var reference = LocateRegisteredView(recorderView);

                if (reference != null)
                {
                    _registeredViews.Remove(reference);
                }
            }
        }

        private void OnContextChangeRequested(ContextChangeEventArgs args)
        {
            ContextChangeRequested?.Invoke(this, args);
        }

        private void OnPreContextChanging(ContextChangeEventArgs args)
        {
            PreContextChanging?.Invoke(this, args);
        }

        private void OnContextChanging(ContextChangeEventArgs args)
        {
            ContextChanging?.Invoke(this, args);
        }

        private void OnContextChanged(ContextChangeEventArgs args)
        {
            ContextChanged?.Invoke(this, args);
        }

        private void OnContextChanged(RecorderContextEventArgs args)
        {
            var dispatcher = _dispatcherProvider.GetDispatcher();
            // A single args object is shared by all four events, so a change a handler makes to it
            // is seen by later stages.
            var contextChangedEventArgs = new ContextChangeEventArgs(args.Context, args.IsInitializing);
            // During initialisation all four stages run synchronously on the calling thread, so
            // the context is set before this method returns.
            if (args.IsInitializing)
            {
                OnContextChangeRequested(contextChangedEventArgs);
                OnPreContextChanging(contextChangedEventArgs);
                OnContextChanging(contextChangedEventArgs);
                OnContextChanged(contextChangedEventArgs);
            }
            else
            {
                // Outside initialisation only the request stage is synchronous, and the remaining
                // stages run later on the dispatcher.
                OnContextChangeRequested(contextChangedEventArgs);

                // The three stages are queued in this order at the same Background priority, so
                // the dispatcher runs them in sequence after higher-priority work.
                dispatcher.InvokeAsync(() => OnPreContextChanging(contextChangedEventArgs), DispatcherPriority.Background);
                dispatcher.InvokeAsync(() => OnContextChanging(contextChangedEventArgs), DispatcherPriority.Background);
                dispatcher.InvokeAsync(() => OnContextChanged(contextChangedEventArgs), DispatcherPriority.Background);
            }
        }

        private void RecorderContextManager_ContextChanging(object sender, ContextChangeEventArgs args)
        {
            // The context is stored before EnterContext, so it stays set even if
            // UpdateRecorderViews throws for an unhandled value.
            _currentContext = args.Context;
            EnterContext(args.Context);
        }

        private void EnterContext(RecorderContext context)
        {
            // Region views are updated outside the lock, and only the view list walk is locked.
            UpdateRecorderViews(context);

            lock (_lock)
            {
                // The loop walks backwards so that removing entry i does not shift entries still
                // to be visited.
                for (var i = _registeredViews.Count - 1; i >= 0; i--)
                {
                    IRecorderLayoutView target = null;
                    if (_registeredViews[i].TryGetTarget(out target))
                    {
                        target.LayoutMode = context; //Make sure they are all updated in correct mode.
                    }
                    else //View has been collected.
                    {
                        // This removes the specific WeakReference whose target is gone, and it is
                        // matched by reference.
                        _registeredViews.Remove(_registeredViews[i]);
                    }
                }
            }
        }

        private void UpdateRecorderViews(RecorderContext context)
        {
            // Views for the context are loaded first so that the activations below can find them
            // in their regions.
            _recorderRegionManager.LoadViews(context);

            switch (context)
            {
                // Only the two record contexts move the profiling panel. In Proof and Split it
                // stays wherever the last record context or the add-in handler left it.
                case RecorderContext.Record:
                    _recorderRegionHelper.ActivateViewInRegion<RecorderTaskView>(RecorderRegionNames.ContentRegion);
                    MoveProfilingPanelIfNeeded(context);
                    break;
                case RecorderContext.RecordMinimal:
                    _recorderRegionHelper.ActivateViewInRegion<RecorderTaskView>(RecorderRegionNames.ContentRegion);
                    _recorderRegionHelper.ActivateViewInRegion<MiniPlayerTaskSummaryView>(RecorderRegionNames
                        .MiniPlayerTaskSummaryRegion);
                    MoveProfilingPanelIfNeeded(context);
                    break;
                case RecorderContext.Proof:
                    _recorderRegionHelper.ActivateViewInRegion(RecorderRegionNames.ContentRegion, ProofingViewNames.ProofingView);
                    break;
                case RecorderContext.Split:
                    _recorderRegionHelper.ActivateViewInRegion(RecorderRegionNames.ContentRegion, SplitViewNames.SplitView);
                    break;
                default:
                    // Any enum value outside the four handled cases throws here, inside the
                    // ContextChanging event.
                    throw new ArgumentOutOfRangeException(nameof(context), context, "Unhandled RecorderContext");
            }
        }

        private WeakReference<IRecorderLayoutView> LocateRegisteredView(IRecorderLayoutView recorderView)
        {
            foreach (var reference in _registeredViews)
            {
                IRecorderLayoutView target;
                // Entries whose target has been collected never match, so they are skipped rather
                // than returned.
                if (reference.TryGetTarget(out target) && ReferenceEquals(target, recorderView))
                {
                    return reference;
                }
            }

            return null;
        }

        private void MoveProfilingPanelIfNeeded(RecorderContext newContext)
        {
            // RecordMinimal moves the panel from LeftContentRegion into MiniPlayerProfilingRegion.
            // Every other context moves it back.
            if (newContext == RecorderContext.RecordMinimal)
            {
                _recorderRegionHelper.MoveView(AddInConstants.Profiling.TalraLioAddInId.ToString(), RecorderRegionNames.LeftContentRegion, RecorderRegionNames.MiniPlayerProfilingRegion);
            }
            else
            {
                _recorderRegionHelper.MoveView(AddInConstants.Profiling.TalraLioAddInId.ToString(), RecorderRegionNames.MiniPlayerProfilingRegion, RecorderRegionNames.LeftContentRegion);
            }
        }
    }
}
