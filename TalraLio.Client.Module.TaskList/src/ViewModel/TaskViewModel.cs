/*
 * Wraps one Task model as a bindable row, copying and formatting its fields into view-model
 * properties when constructed and again on Update for the same Id. SetTaskProperties does all
 * conversion. It makes times local and truncates them to the minute, formats the length as
 * hh:mm:ss, builds cell view models from the task, and copies custom attributes into a new
 * dictionary. That dictionary also serves a case-insensitive string indexer. Setters of
 * view-model-typed properties raise PropertyChanged only on change, by reference or by Equals
 * depending on the property. Auto-properties with private setters raise nothing when refreshed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Model.Extensions;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Module.TaskList.Helpers;
using TalraLio.Core;
using TalraLio.NetCommon;
using DevExpress.Xpf.Core.Native;
using Microsoft.Practices.Prism.Mvvm;
using Task = TalraLio.Client.API.Model.Task;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public class TaskViewModel : BindableBase, ITaskViewModel
    {
        private readonly IPriorityViewModelRepository _priorityViewModelRepository;
        private readonly ITaskPropertiesFormatHelper _propertiesFormatHelper;
        private readonly IStatusViewModelFactory _statusViewModelFactory;

        private ITaskCopiedViewModel _copied;

        private IAttachmentCellViewModel _hasAttachments;

        private IProtectCellViewModel _confidential;

        private IHasCommentsViewModel _hasComments;

        private string _workType;

        private string _externalId;

        private int? _attachmentPageCount;

        private IReferenceIdViewModel _referenceId;

        private IEffortViewModel _effort;

        private IStatusViewModel _status;

        private string _workflowName;

        private string _action;

        private IPriorityViewModel _priority;

        private IEscalateIndicatorViewModel _escalateIndicator;

        private ITaskTypeViewModel _taskType;

        public TaskViewModel(Task task, IPriorityViewModelRepository priorityViewModelRepository, ITaskPropertiesFormatHelper propertiesFormatHelper,
            IStatusViewModelFactory statusViewModelFactory)
        {
            _priorityViewModelRepository = priorityViewModelRepository;
            _propertiesFormatHelper = propertiesFormatHelper;
            _statusViewModelFactory = statusViewModelFactory;

            // TaskModel and Id are set before SetTaskProperties. Id never changes afterwards, and
            // Update compares against it.
            TaskModel = task;
            Id = task.Id;
            SetTaskProperties(task);
        }

        public void Update(Task task)
        {
            // A task with a different Id is ignored silently, leaving every property as it was.
            if (task.Id.Equals(Id))
            {
                TaskModel = task;
                SetTaskProperties(task);
            }
        }

        public string WorkType
        {
            get
            {
                return _workType;
            }
            private set
            {
                _workType = value;
                OnPropertyChanged(() => WorkType);
            }
        }

        public Task TaskModel { get; private set; }

        public string ExternalId
        {
            get
            {
                return _externalId;
            }
            private set
            {
                _externalId = value;
                OnPropertyChanged(() => ExternalId);
            }
        }

        public int? AttachmentPageCount
        {
            get
            {
                return _attachmentPageCount;
            }
            set
            {
                _attachmentPageCount = value;
                OnPropertyChanged(() => AttachmentPageCount);
            }
        }

        /// <summary>
        /// Holds the untruncated local creation time, unlike Created, so ordering keeps seconds and
        /// sub-second precision.
        /// </summary>
        public DateTime SortData { get; private set; }

        public Guid Id { get; private set; }

        public IReferenceIdViewModel ReferenceId
        {
            get
            {
                return _referenceId;
            }

            set
            {
                // Compared by reference, and SetTaskProperties always passes a new
                // ReferenceIdViewModel, so every refresh raises PropertyChanged.
                if (value != _referenceId)
                {
                    _referenceId = value;
                    OnPropertyChanged(() => ReferenceId);
                }
            }
        }

        public string Title { get; private set; }

        public DateTime? StartBy { get; private set; }

        public string DeadlineState { get; private set; }

        public Guid Author { get; private set; }

        public string AuthorName { get; private set; }

        public string AuthorJobTitle { get; private set; }

        public string AuthorDepartmentName { get; private set; }

        public string AuthorOffice { get; private set; }

        public Guid? CompanyId { get; private set; }

        public DateTime Created { get; private set; }

        public DateTimeOffset? Sent { get; private set; }

        public DateTime? Completed { get; private set; }

        public IEffortViewModel EffortEstimate
        {
            get
            {
                return _effort;
            }

            set
            {
                if (value != _effort)
                {
                    _effort = value;
                    OnPropertyChanged(() => EffortEstimate);
                }
            }
        }

        public IStatusViewModel Status
        {
            get
            {
                return _status;
            }

            set
            {
                if (value != _status)
                {
                    _status = value;
                    OnPropertyChanged(() => Status);
                }
            }
        }

        public Guid Workflow { get; private set; }

        public Guid WorkflowStep { get; private set; }

        public string WorkflowName
        {
            get
            {
                return _workflowName;
            }

            private set
            {
                // A null name is ignored, so a workflow without a name keeps the previously shown
                // one.
                if (value != null && _workflowName != value)
                {
                    _workflowName = value;
                    OnPropertyChanged(() => WorkflowName);
                }
            }
        }

        public string Action
        {
            get
            {
                // Action is hidden for completed tasks. The getter reads Status, which
                // SetTaskProperties assigns before Action.
                if (Status.Id == PelriRo.DictationState.Complete)
                {
                    return null;
                }

                return _action;
            }

            set
            {
                if (value != _action)
                {
                    _action = value;
                    OnPropertyChanged(() => Action);
                }
            }
        }

        public IPriorityViewModel Priority
        {
            get
            {
                return _priority;
            }

            set
            {
                if (value != _priority)
                {
                    _priority = value;
                    OnPropertyChanged(() => Priority);
                }
            }
        }

        public string Length { get; private set; }

        public long LengthLong { get; private set; }

        public long Position { get; private set; }

        public bool IsLocked { get; private set; }

        public Guid? LockedBy { get; private set; }

        public string LockedByName { get; private set; }

        public Guid? SubmittedBy { get; private set; }

        public string SubmittedByName { get; private set; }

        public DateTime? RequiredBy { get; private set; }

        public IEscalateIndicatorViewModel EscalateIndicator
        {
            get
            {
                return _escalateIndicator;
            }

            set
            {
                if (value != _escalateIndicator)
                {
                    _escalateIndicator = value;
                    OnPropertyChanged(() => EscalateIndicator);
                }
            }
        }

        public ITaskCopiedViewModel Copied
        {
            get
            {
                return _copied;
            }

            set
            {
                // Null is ignored. The new instance is always stored, but a notification fires
                // only when the Copied flag differs; for example, true replaced by true stays
                // silent.
                if (value == null)
                {
                    return;
                }

                bool isModified = _copied == null || _copied.Copied != value.Copied;
                _copied = value;
                if (isModified)
                {
                    OnPropertyChanged(() => Copied);
                }
            }
        }

        public IAttachmentCellViewModel HasAttachments
        {
            get
            {
                return _hasAttachments;
            }

            set
            {
                // Compared with Equals, so whether a fresh instance from SetTaskProperties
                // replaces the old one and notifies depends on that type's Equals. Null is
                // ignored.
                if (value != null && !value.Equals(_hasAttachments))
                {
                    _hasAttachments = value;
                    OnPropertyChanged(() => HasAttachments);
                }
            }
        }

        public IHasCommentsViewModel HasComments
        {
            get
            {
                return _hasComments;
            }

            set
            {
                if (value != null && !value.Equals(_hasComments))
                {
                    _hasComments = value;
                    OnPropertyChanged(() => HasComments);
                }
            }
        }

        public ITaskTypeViewModel TaskType
        {
            get
            {
                return _taskType;
            }

            set
            {
                if (value != null && !value.Equals(_taskType))
                {
                    _taskType = value;
                    OnPropertyChanged(() => TaskType);
                }
            }
        }

        /// <summary>
        /// Replaced by a new dictionary on every SetTaskProperties call.
        /// </summary>
        public IDictionary<string, string> CustomAttributes { get; set; }

        public bool Failed { get; private set; }

        public ErrorCode? FailureReason { get; private set; }

        public IProtectCellViewModel Confidential
        {
            get
            {
                return _confidential;
            }

            set
            {
                // Null is ignored, but any non-null value is stored and raises PropertyChanged
                // even when equal to the current one.
                if (value == null)
                {
                    return;
                }

                _confidential = value;
                OnPropertyChanged(() => Confidential);
            }
        }

        public string ETag { get; private set; }

        public string GroupTaskIdentifier { get; private set; }

        public string this[string key]
        {
            get
            {
                // Scans the keys linearly, ignoring case; "priority" finds a stored "Priority". If
                // keys differ only by case, the first one enumerated wins. A missing key yields
                // null.
                var nonCaseSensitiveKey = CustomAttributes.Keys.FirstOrDefault(x => x.Equals(key, StringComparison.InvariantCultureIgnoreCase));
                if (nonCaseSensitiveKey != null)
                {
                    return CustomAttributes[nonCaseSensitiveKey];
                }

                return null;
            }
        }

        private static string LengthToString(long length)
        {
            // The input is divided by 10 before being split into seconds, minutes and hours. Hours
            // are not capped: 36615 gives "01:01:01", and 1000000 gives "27:46:40".
            length = length / 10;
            long second = length % 60;
            length = length / 60;
            long minute = length % 60;
            long hour = length / 60;
            return string.Format("{0:00}" + ":" + "{1:00}" + ":" + "{2:00}", hour, minute, second);
        }

        private static DateTime TrimDateTime(DateTime dateTime)
        {
            // Drops seconds and ticks below one minute, so 10:15:42.7 becomes 10:15:00. Because
            // only ticks are passed, the result's Kind is Unspecified.
            TimeSpan timeSpan = TimeSpan.FromMinutes(1);
            long remainder = dateTime.Ticks % timeSpan.Ticks;
            return new DateTime(dateTime.Ticks - remainder);
        }

        private void SetTaskProperties(Task task)
        {
            Title = task.Title;
            ReferenceId = new ReferenceIdViewModel(_propertiesFormatHelper.GetTaskId(task));
            Author = task.Author;
            AuthorName = task.AuthorName;
            AuthorJobTitle = task.AuthorJobTitle;
            AuthorDepartmentName = task.AuthorDepartmentName;
            CompanyId = task.CompanyId;
            Created = TrimDateTime(task.Created.LocalDateTime);
            // The truncated DateTime converts implicitly to DateTimeOffset. Its Unspecified kind
            // makes that conversion apply the local offset.
            Sent = task.Sent == null ? (DateTimeOffset?)null : TrimDateTime(task.Sent.Value.LocalDateTime);
            Completed = task.Completed == null ? task.Completed : TrimDateTime(task.Completed.Value.ToLocalTime());
            // Status is assigned before Action because the Action getter reads Status.Id.
            Status = _statusViewModelFactory.Create(task);
            Workflow = task.Workflow.Id;
            WorkflowName = task.Workflow.Name;
            WorkflowStep = task.WorkflowStep;
            Action = task.Action;
            // A task without a priority gets null. Otherwise the view model comes from the
            // injected repository.
            Priority = task.Priority != null ? _priorityViewModelRepository.Retrieve(task.Priority) : null;
            LengthLong = task.Length;
            Length = LengthToString(task.Length);
            Position = task.Position;
            // Lock state is derived purely from whether LockedBy has a value.
            IsLocked = task.LockedBy != null;
            LockedBy = task.LockedBy;
            LockedByName = task.LockedByName;
            SubmittedBy = task.SubmittedBy;
            SubmittedByName = task.SubmittedByName;
            Failed = task.Failed;
            FailureReason = task.FailureReason;
            Copied = new TaskCopiedViewModel(task);
            HasAttachments = new AttachmentCellViewModel(task);
            HasComments = new HasCommentsViewModel(task.HasComments);
            Confidential = new ProtectCellViewModel(task);
            ETag = task.ETag;
            EscalateIndicator = task.EscalateIndicator != null ? new EscalateIndicatorViewModel(task.EscalateIndicator) : null;
            RequiredBy = task.RequiredBy == null ? task.RequiredBy : TrimDateTime(task.RequiredBy.Value.ToLocalTime());
            StartBy = task.StartBy == null ? task.StartBy : TrimDateTime(task.StartBy.Value.ToLocalTime());
            WorkType = task.WorkTypeName;
            EffortEstimate = new EffortViewModel(task.EffortEstimate);
            // A fresh dictionary is built each refresh, so keys removed from the task do not
            // linger from an earlier version.
            CustomAttributes = new Dictionary<string, string>();
            if (task.CustomAttributes != null)
            {
                CustomAttributes.AddRange(task.CustomAttributes);
            }

            // This lookup is exact-case, unlike the indexer. A missing key gives an empty string
            // rather than null.
            ExternalId = CustomAttributes.ContainsKey("_externalIdProfile") ? CustomAttributes["_externalIdProfile"] : string.Empty;
            if (CustomAttributes.ContainsKey("_attachmentPageCountProfile"))
            {
                int pageCount;
                // An unparsable value becomes null; "12" gives 12, but "abc" gives null.
                AttachmentPageCount = int.TryParse(CustomAttributes["_attachmentPageCountProfile"], out pageCount) ? pageCount : (int?)null;
            }
            else
            {
                AttachmentPageCount = null;
            }

            // "Item[]" is the property name WPF uses for indexer bindings, so cells bound through
            // this[...] re-read the new attributes.
            OnPropertyChanged("Item[]");
            SortData = task.Created.LocalDateTime;
            DeadlineState = task.DeadlineState;
            TaskType = new TaskTypeViewModel(task.TaskType);
            GroupTaskIdentifier = task.GroupTaskIdentifier;
        }
    }
}
