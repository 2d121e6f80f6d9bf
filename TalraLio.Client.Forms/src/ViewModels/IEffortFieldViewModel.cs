/*
 * Effort field built from day, hour and minute choices. EffortChanged announces changes, and
 * GetEffort returns the result as a TimeSpan.
 */
using TalraLio.Client.Forms.Interfaces;
using System;
using System.Collections.ObjectModel;

namespace TalraLio.Client.Forms.ViewModels
{
    public interface IEffortFieldViewModel : IFormField
    {
        event System.EventHandler EffortChanged;

        /// <summary>
        /// Each list holds the ints offered for its unit; the Selected properties hold the chosen
        /// value for each.
        /// </summary>
        ObservableCollection<int> Hours { get; set; }
        ObservableCollection<int> Minutes { get; set; }
        ObservableCollection<int> Days { get; set; }
        int SelectedMinutes { get; set; }
        int SelectedHours { get; set; }
        int SelectedDays { get; set; }
        TimeSpan GetEffort();
    }
}
