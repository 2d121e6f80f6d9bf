/*
 * Form field contract for deadline handling: current and next state, available actions with a
 * selected one, categorised reason views, a comment and an undo command. Initialise takes the
 * starting state, and Validate returns whether the entries pass.
 */
using System;
using System.Collections.ObjectModel;

using TalraLio.Client.Models.Deadline;

using System.ComponentModel;
using System.Windows.Input;

using TalraLio.Client.Forms.Model;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface IDeadlineFieldsViewModel : IFormField
    {
        ICommand UndoCommand { get; }
        IDeadlineStateViewModel CurrentState { get; }
        IDeadlineStateViewModel NextState { get; }
        ObservableCollection<IDeadlineActionViewModel> AvailableActions { get; }
        IDeadlineActionViewModel SelectedAction { get; set; }
        ICollectionView CategorisedAvailableReasons { get; set; }
        ICollectionView CategorisedMissedReasons { get; }
        IDeadlineReasonViewModel SelectedReason { get; set; }
        string Comment { get; set; }
        DeadlineOperation DeadlineOperation { get; set; }

        Action SizeChanged { get; set; }
        Action DeadlineUndone { get; set; }

        /// <summary>
        /// Warning callback taking two strings, a flag and a continuation Action; what each
        /// argument means is left to the implementer.
        /// </summary>
        Action<string, string, bool, Action> Warn { get; set; }

        bool RequiresDeadline { get; }
        bool CanModifyDeadline { get; }

        bool ValidationRequested { get; set; }

        void Initialise(IDeadlineStateViewModel deadlineState);

        bool Validate();
    }
}
