/*
 * Wraps a ChangeReason for display, copying its text and comment flag into bindable properties at
 * construction. Reasons that require a comment get an asterisk appended to their display text. Id
 * is read from the wrapped reason, while Action is a back-reference assigned from outside.
 */
using Microsoft.Practices.Prism.Mvvm;
using TalraLio.Client.API.Model.Deadline;
using System;

namespace TalraLio.Client.Models.Deadline
{
    public class DeadlineReasonViewModel : BindableBase, IDeadlineReasonViewModel
    {
        private string _displayText;
        private bool _requiresComment;
        private IDeadlineActionViewModel _action;

        public DeadlineReasonViewModel(ChangeReason reason)
        {
            Reason = reason;
            // For example, text "Late" with RequiresComment true displays as "Late*".
            DisplayText = reason.RequiresComment ? reason.Text + "*" : reason.Text;
            RequiresComment = reason.RequiresComment;
        }

        public int Id => Reason.Id;

        public string DisplayText
        {
            get { return _displayText; }
            set
            {
                _displayText = value;
                OnPropertyChanged(() => DisplayText);
            }
        }

        public bool RequiresComment
        {
            get { return _requiresComment; }
            set
            {
                _requiresComment = value;
                OnPropertyChanged(() => RequiresComment);
            }
        }

        public ChangeReason Reason { get; }

        public IDeadlineActionViewModel Action
        {
            get { return _action; }
            set
            {
                _action = value;
                OnPropertyChanged(() => Action);
            }
        }
    }
}
