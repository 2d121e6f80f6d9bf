/*
 * Contract for the user shift-hours editor: system time zones as id/display-name pairs, seven
 * per-day rows, the chosen zone and the custom-hours switch.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface IUserShiftHoursViewModel : IUserContentViewModel
    {
        List<Tuple<string, string>> TimeZones { get; }
        ObservableCollection<UserShiftHourViewModel> ShiftHours { get; }
        Tuple<string, string> SelectedTimeZone { get; set; }
        bool UseCustomShiftHours { get; set; }
    }
}
