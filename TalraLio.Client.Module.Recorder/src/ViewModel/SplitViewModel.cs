/*
 * Backs a split panel that divides the current task into a chosen number of parts with an overlap.
 * NumberOfParts, Overlap and their option lists are stored in ISplitVoiceTaskHelper; this view
 * model keeps only SplitLength, Splits and CurrentTask itself. Defaults are applied at
 * construction and again on each RecorderOpenedEvent. Setting NumberOfParts recomputes SplitLength
 * and rebuilds Splits. The panel is offered only for tasks that are not read-only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Infrastructure.Helpers;
using TalraLio.Client.Infrastructure.Interfaces;
using TalraLio.Client.Models;
using TalraLio.Client.Module.Recorder.Presentation;
using TalraLio.Client.Module.Recorder.Properties;
using TalraLio.Client.Module.Recorder.View;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.Recorder.ViewModel
{
    public class SplitViewModel : BindableBase, ISplitViewModel, IAutoHidePanelAware, INotifyPropertyChanged
    {
        private readonly ISplitVoiceTaskHelper _splitVoiceTaskHelper;
        private readonly IEventAggregator _eventAggregator;
        private int _splitLength;
        private ITaskViewModel _task;

        public string ViewId { get; } = typeof(SplitView).FullName;

        public SplitViewModel(
            IEventAggregator eventAggregator,
            ISplitVoiceTaskHelper splitVoiceTaskHelper)
        {
            _splitVoiceTaskHelper = splitVoiceTaskHelper;
            _eventAggregator = eventAggregator;

            // Each time the recorder opens, the parts and overlap go back to the helper's
            // defaults, so earlier choices are not carried over.
            _eventAggregator.GetEvent<RecorderOpenedEvent>().Subscribe(x =>
            {
                SetDefaults();
            });

            SetDefaults();
        }

        /// <summary>
        /// Assigning NumberOfParts runs OnNumberOfPartsChanged, so when the default is above zero
        /// the helper's TaskToSplit must already be set.
        /// </summary>
        private void SetDefaults()
        {
            NumberOfParts = _splitVoiceTaskHelper.DefaultNumberOfParts;
            Overlap = _splitVoiceTaskHelper.DefaultOverlap;
        }

        public ICommand CloseCommand { get; }

        public int NumberOfParts
        {
            get
            {
                return _splitVoiceTaskHelper.NumberOfParts;
            }
            // The helper is updated first; then subscribers are notified, and only then are the
            // derived values rebuilt.
            set
            {
                _splitVoiceTaskHelper.NumberOfParts = value;
                OnPropertyChanged(() => NumberOfParts);

                OnNumberOfPartsChanged();
            }
        }

        public IEnumerable<int> NumberOfPartsOptions => _splitVoiceTaskHelper.NumberOfPartsOptions;

        public int Overlap
        {
            get
            {
                return _splitVoiceTaskHelper.Overlap;
            }
            set
            {
                _splitVoiceTaskHelper.Overlap = value;
                OnPropertyChanged(() => Overlap);

            }
        }

        public IEnumerable<int> OverlapOptions => _splitVoiceTaskHelper.OverlapOptions;

        public string Caption { get { return Resources.Split; } }

        public string CaptionImage => null;

        public bool AutoHidden => false;

        /// <summary>
        /// With no task, or with a ViewMode that includes the Readonly flag, the result is false.
        /// For example, Readonly combined with other flags still hides the panel.
        /// </summary>
        public bool ShouldShowPanelForTask(ITaskViewModel task)
        {
            return task != null && !task.ViewMode.HasFlag(TaskViewMode.Readonly);
        }

        public IEnumerable<ISplitSegmentViewModel> Splits { get; private set; }
        /// <summary>
        /// The guard prevents division by zero. Integer division drops any remainder: a length of
        /// 100 split into 3 parts gives 33. With 0 parts, SplitLength is 0 and Splits is an empty
        /// list.
        /// </summary>
        private void OnNumberOfPartsChanged()
        {
            if (NumberOfParts > 0)
            {
                SplitLength = _splitVoiceTaskHelper.TaskToSplit.Length / NumberOfParts;
            }
            else
            {
                SplitLength = 0;
            }

            var splitSegmentViewModels = new List<SplitSegmentViewModel>(NumberOfParts);

            for (var i = 0; i < NumberOfParts; i++)
            {
                // Only the final segment has IsNotLast false; with 3 parts the values are true,
                // true, false.
                splitSegmentViewModels.Add(new SplitSegmentViewModel { IsNotLast = (i != NumberOfParts - 1) });
            }

            // Splits gets a new list instead of being changed in place, so raising its change
            // notification is what refreshes the bindings.
            Splits = splitSegmentViewModels;
            OnPropertyChanged(() => Splits);
        }

        public int SplitLength
        {
            get { return _splitLength; }
            set
            {
                _splitLength = value;
                OnPropertyChanged(() => SplitLength);
            }
        }

        public ITaskViewModel CurrentTask
        {
            get
            {
                return _task;
            }
            set
            {
                _task = value;
                OnPropertyChanged(() => CurrentTask);
            }
        }
    }
}
