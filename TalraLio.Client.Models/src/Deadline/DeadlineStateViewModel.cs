/*
 * Wraps a DeadlineState for binding, exposing its id, options and text. It also holds a collection
 * of action view models, which starts empty and is filled by callers. DeliveryActions and
 * MissedActions filter that collection by action type.
 */
using TalraLio.Client.API.Model.Deadline;
using Microsoft.Practices.Prism.Mvvm;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections.ObjectModel;

namespace TalraLio.Client.Models.Deadline
{
    public class DeadlineStateViewModel : BindableBase, IDeadlineStateViewModel
    {
        private string _displayText;

        public DeadlineStateViewModel(DeadlineState state)
        {
            State = state;
            Actions = new ObservableCollection<IDeadlineActionViewModel>();
            DisplayText = state.Text;
        }

        public int Id => State.Id;

        public DeadlineStateOptions Options => State.Options;

        public string DisplayText
        {
            get { return _displayText; }
            set
            {
                _displayText = value;
                OnPropertyChanged(() => DisplayText);
            }
        }

        public DeadlineState State { get; }

        public ObservableCollection<IDeadlineActionViewModel> Actions { get; set; }

        /// <summary>
        /// Each read builds a new list from the current Actions, so later changes show up on the
        /// next read, but no change notification is raised for these properties.
        /// </summary>
        public List<IDeadlineActionViewModel> DeliveryActions => Actions.Where(x => x.Type == DeadlineActionType.Delivery).ToList();

        public List<IDeadlineActionViewModel> MissedActions => Actions.Where(x => x.Type == DeadlineActionType.Missed).ToList();
    }
}
