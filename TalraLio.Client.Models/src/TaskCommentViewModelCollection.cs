/*
 * Holds a task's comment view models and groups them into threads. Each comment's ParentId points
 * to the first live comment in its PositionToSecond bucket, or is null when it is that root
 * itself. Added items are subscribed to PropertyChanged and removed items are unsubscribed. When a
 * root is removed or marked Delete, its children are moved under a new root. Clearing the text of
 * a Created comment removes it outright, while older comments are only marked Delete.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Wrappers;

namespace TalraLio.Client.Models
{

    public class TaskCommentViewModelCollection : ObservableCollection<ITaskCommentViewModel>
    {
        /// <summary>
        /// Raised with the changed item after every comment property change. This happens even
        /// after a blank Created comment has just been removed.
        /// </summary>
        public EventHandler<ITaskCommentViewModel> CommentItemPropertyChanged;
        private readonly IDateTimeWrapper _dateTimeWrapper;

        public TaskCommentViewModelCollection(IDateTimeWrapper dateTimeWrapper)
        {
            _dateTimeWrapper = dateTimeWrapper;
        }
        
        /// <summary>
        /// The parent is looked up before base.Add, so a comment can never be its own parent. A
        /// comment with no live peer in its bucket becomes a root.
        /// </summary>
        public void Add(TaskCommentViewModel commentViewModel)
        {
            var parent = FindParent(commentViewModel);
            commentViewModel.ParentId = parent != null ? (Guid?)parent.Id : null;
            base.Add(commentViewModel);
        }

        public void Add(TaskComment comment)
        {
            var commentViewModel = new TaskCommentViewModel(_dateTimeWrapper, comment);
            Add(commentViewModel);
        }

        /// <summary>
        /// Deleted comments are skipped and the rest are added oldest first, with null dates
        /// sorting first. This makes the earliest comment in each bucket the root.
        /// </summary>
        public void AddRange(IEnumerable<TaskComment> comments)
        {
            comments
                .Where(x => x.Action != (int)TaskCommentActionState.TaskCommentAction.Delete)
                .OrderBy(x => x.Date)
                .ToList()
                .ForEach(x => Add(new TaskCommentViewModel(_dateTimeWrapper, x)));
            // One Reset follows the per-item Add notifications so views regroup once.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Looks the comment up by Id, and unknown ids are ignored. Blank or whitespace text
        /// removes a Created comment but marks other comments Delete. Otherwise the comment gets a
        /// Date if it has none.
        /// </summary>
        public void ValidateComment(ITaskCommentViewModel comment)
        {
            var storedComment = this.FirstOrDefault(x => x.Id == comment.Id);
            if (storedComment != null)
            {
                if (string.IsNullOrWhiteSpace(storedComment.Comment))
                {
                    if (storedComment.Action == (int)TaskCommentActionState.TaskCommentAction.Created)
                        Remove(storedComment);
                    else
                        storedComment.Action = (int)TaskCommentActionState.TaskCommentAction.Delete;
                }
                else
                {
                    if (!storedComment.Date.HasValue)
                        storedComment.Date = _dateTimeWrapper.UtcNow;
                }
            }
        }

        public void MarkCommentAsDeleted(ITaskCommentViewModel comment)
        {
            comment.Action = (int)TaskCommentActionState.TaskCommentAction.Delete;
            // The deleted comment stays in the list, so its children still need a new root.
            PromoteChildToParent(comment);
        }

        public void MoveComments(Func<ITaskCommentViewModel, bool> predicate, int positionDelta)
        {
            // ToList evaluates the predicate before any position changes, so each match shifts
            // once. With x.Position >= 50 and a delta of 10, position 50 becomes 60 and position
            // 45 stays put.
            this.Where(predicate).ToList().ForEach(x => x.Position += positionDelta);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // ObservableCollection raises Add for one item at a time, so only the first new
                // item is subscribed.
                AddEventsToCommentItem((TaskCommentViewModel) e.NewItems[0]);
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                var oldComment = e.OldItems.OfType<TaskCommentViewModel>().First();
                RemoveEventsFromCommentItem(oldComment);
                // Unsubscribing comes first, then any orphaned children get a new root.
                PromoteChildToParent(oldComment);
            }
        }

        private void AddEventsToCommentItem(TaskCommentViewModel comment)
        {
            comment.PropertyChanged += OnCommentItemPropertyChanged;
        }

        private void RemoveEventsFromCommentItem(TaskCommentViewModel comment)
        {
            comment.PropertyChanged -= OnCommentItemPropertyChanged;
        }

        private void PromoteChildToParent(ITaskCommentViewModel originalParent)
        {
            // Only a root with at least one non-deleted child triggers regrouping.
            if (originalParent.ParentId == null && this.Any(p => p.ParentId == originalParent.Id && p.Action != (int)TaskCommentActionState.TaskCommentAction.Delete))
            {
                //it's going to be parent
                var newParent = FindParent(this.FirstOrDefault(p => p.ParentId == originalParent.Id));
                newParent.ParentId = null;
                foreach (var child in this.Where(p => p.ParentId == originalParent.Id))
                {
                    child.ParentId = newParent.Id;
                }
                // A Reset tells bound views that the thread structure changed.
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        private ITaskCommentViewModel FindParent(ITaskCommentViewModel comment)
        {
            // An enterprise comment with no Date keeps null and sorts first, while a plain undated
            // comment sorts last. In a bucket holding dated A, undated B and undated enterprise C,
            // the order is C, A, B.
            var parentCandidates = this.Where(p => p.Action != (int) TaskCommentActionState.TaskCommentAction.Delete)
                .OrderBy(p => p.PositionToSecond)
                .ThenBy(p =>
                    p.IsEnterpriseComment || p.Date.HasValue ? p.Date : DateTime.MaxValue);
            
            return parentCandidates.FirstOrDefault(p => p.PositionToSecond == comment.PositionToSecond);
        }


        private void OnCommentItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var item = (ITaskCommentViewModel) sender;
            // The string matches the property name raised by the Comment setter's lambda.
            if (e.PropertyName == "Comment" && string.IsNullOrWhiteSpace(item.Comment)
                && item.Action == (int) TaskCommentActionState.TaskCommentAction.Created)
            {
                // Removing the item runs the Remove branch of OnCollectionChanged, which
                // unsubscribes it and re-roots its children.
                Remove(item);
            }
            if (CommentItemPropertyChanged != null) CommentItemPropertyChanged(this, item);
        }
    }
}
