/*
 * Wraps a TaskComment for binding, passing most properties straight through to the wrapped comment
 * and raising change notifications for some of them. Edits to Comment and Position also update the
 * comment's Action code, which tracks whether it is Created, Modified or marked for Delete.
 * Setting Action to Delete clears ParentId. ParentId lives only in this view model, not on the
 * wrapped comment. The injected clock supplies the UTC time written to ModifiedDate when the text
 * changes.
 */
using System;
using Microsoft.Practices.Prism.Mvvm;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Wrappers;

namespace TalraLio.Client.Models
{
    /// <summary>
    /// Represents a comment on a task
    /// </summary>
    public class TaskCommentViewModel : BindableBase, ITaskCommentViewModel
    {
        private readonly TaskComment _comment;
        /// <summary>
        /// Thread link set by the owning collection to the root comment that shares this comment's
        /// PositionToSecond bucket.
        /// </summary>
        private Guid? _parentId;
        private readonly IDateTimeWrapper _dateTimeWrapper;

        public TaskCommentViewModel(IDateTimeWrapper dateTimeWrapper, TaskComment comment)
        {
            _comment = comment;
            _dateTimeWrapper = dateTimeWrapper;
        }

        public TaskComment TaskComment
        {
            get { return _comment; }
        }
    	
        public Guid Id
        {
            get { return _comment.Id; }
        }

        public Guid? ParentId 
        {
            get { return _parentId; }
            set
            {
                _parentId = value;
                OnPropertyChanged(() => ParentId);
            }
        }

        public DateTime? Date
        {
            get { return _comment.Date; }
            set
            {
                _comment.Date = value;
                OnPropertyChanged(() => Date);
            }
        }

        public DateTime? ModifiedDate
        {
            get { return _comment.ModifiedDate; }
            set
            {
                _comment.ModifiedDate = value;
                OnPropertyChanged(() => ModifiedDate);
            }
        }

        public string Title
        {
            get { return _comment.Title; }
            // Title, UserId and UserDisplayName write through without raising PropertyChanged, so
            // bound views do not refresh when they change.
            set { _comment.Title = value; }
        }

        public string Comment
        {
            get
            {
                return _comment.Comment;
            }
            set
            {
                // Both checks compare against the old text before it is assigned below. Clearing
                // the text marks an existing comment as Delete. A Created comment keeps its
                // Action, and the collection removes it instead. ModifiedDate is stamped only when
                // the new text actually differs.
                if (string.IsNullOrEmpty(value) && Action != (int)TaskCommentActionState.TaskCommentAction.Created)
                {
                    Action = (int)TaskCommentActionState.TaskCommentAction.Delete;
                }
                else if (!string.IsNullOrEmpty(value) && _comment.Comment != value && Action != (int)TaskCommentActionState.TaskCommentAction.Created)
                {
                    ModifiedDate = _dateTimeWrapper.UtcNow;
                    Action = (int)TaskCommentActionState.TaskCommentAction.Modified;
                }
                _comment.Comment = value;
                OnPropertyChanged(() => Comment);
            }
        }

        public Guid? UserId
        {
            get { return _comment.UserId; }
            set { _comment.UserId = value; }
        }

        public string UserDisplayName
        {
            get { return _comment.UserDisplayName; }
            set { _comment.UserDisplayName = value; }
        }

        public int Position
        {
            get { return _comment.Position; }
            set
            {
                _comment.Position = value;
                // Any set, even to the same value, marks the comment Modified unless it is still
                // Created or already Delete.
                if (Action != (int)TaskCommentActionState.TaskCommentAction.Created && Action != (int)TaskCommentActionState.TaskCommentAction.Delete)
                {
                    Action = (int)TaskCommentActionState.TaskCommentAction.Modified;
                }
                OnPropertyChanged(() => Position);
                // PositionToSecond is derived from Position, so both notifications are raised.
                OnPropertyChanged(() => PositionToSecond);

            }
        }

        public int PositionToSecond
        {
            // Integer division truncates toward zero. Positions 120 to 129 all give 12, and both
            // -5 and 5 give 0, so comments in one of these ranges fall in the same bucket.
            get { return Position / 10; }
        }

        public int Action
        {
            get { return _comment.Action; }
            set 
            { 
                _comment.Action = value;
                if (value == (int)TaskCommentActionState.TaskCommentAction.Delete)
                {
                    // A deleted comment drops its parent link so it no longer belongs to a thread.
                    ParentId = null;
                }
                OnPropertyChanged(() => Action);
            }
        }

        public bool IsEnterpriseComment
        {
            // Any non-empty Title makes the comment count as enterprise, which affects how
            // FindParent orders comments that have no Date.
            get { return !string.IsNullOrEmpty(Title); }
        }
    }

}
