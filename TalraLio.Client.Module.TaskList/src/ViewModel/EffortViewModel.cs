/*
 * Stores an optional duration as a whole number of minutes for sorting and display, and formats it
 * as hours and minutes.
 */
namespace TalraLio.Client.Module.TaskList.ViewModel
{
    using System;
    using TalraLio.Client.API.Model;

    public class EffortViewModel : IEffortViewModel
    {
        public EffortViewModel(TimeSpan? effort)
        {
            // Fractional minutes are truncated and null becomes 0, so 95.9 minutes is stored as
            // 95.
            this.Effort = effort.HasValue ? (int)effort.Value.TotalMinutes : 0;
        }

        public int CompareTo(IEffortViewModel other)
        {
            return this.Effort.CompareTo(other.Effort);
        }

        public int Effort { get; set; }

        public override string ToString()
        {
            var hours = Effort / 60;
            var minutes = Effort % 60;
            // 95 gives "01:35". Hours have no cap, so 6000 minutes gives "100:00".
            return $"{hours:00}:{minutes:00}";
        }
    }
}
