/*
 * Edits a user's weekly shift: seven day rows, Monday first, sit beside a time-zone choice and a
 * switch between custom hours and hours inherited from the department. The rows come from the
 * user's stored shift, or from defaults for days it lacks. Any change to a row, the zone or the
 * switch sets Modified, which decides whether the save command can run. Saving writes the result
 * back into the IUserViewModel. The save and close commands are registered with the
 * GlobalEditUserCommands composites, and closing is cancelled while changes are unsaved.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Infrastructure.Commands;
using DevExpress.Mvvm.Native;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public class UserShiftHoursViewModel : BindableBase, IUserShiftHoursViewModel
    {
        private readonly IUserViewModel _userViewModel;
        /// <summary>
        /// Monday-first order sets the row order of ShiftHours; the DayOfWeek enum itself starts at
        /// Sunday.
        /// </summary>
        private static readonly List<DayOfWeek> DaysOfWeek = new List<DayOfWeek>
        {
            DayOfWeek.Monday,
            DayOfWeek.Tuesday,
            DayOfWeek.Wednesday,
            DayOfWeek.Thursday,
            DayOfWeek.Friday,
            DayOfWeek.Saturday,
            DayOfWeek.Sunday
        };
        private string _selectedTimeZoneId;
        private bool _useCustomShiftHours;
        private bool _modified;

        public UserShiftHoursViewModel(IUserViewModel userViewModel)
        {
            _userViewModel = userViewModel;

            // Shift hours must be set up before time zones, because InitialiseTimeZones reads
            // UseCustomShiftHours, which InitialiseShiftHours sets.
            InitialiseShiftHours();
            InitialiseTimeZones();

            ConfigureGlobalCommands();

            Modified = false;
        }

        private ICommand _saveCommand;
        public ICommand SaveCommand => _saveCommand ?? (_saveCommand = new DelegateCommand(OnSave, CanSave));

        private ICommand _closeCommand;
        public ICommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand<CancelEventArgs>(OnClose));

        public List<Tuple<string, string>> TimeZones { get; private set; }

        public ObservableCollection<UserShiftHourViewModel> ShiftHours { get; private set; }

        public Tuple<string, string> SelectedTimeZone
        {
            get
            {
                // Maps the stored id back to its (id, display name) pair in TimeZones; yields null
                // when no zone is chosen or the id is not among the system zones.
                return TimeZones.FirstOrDefault(x => x.Item1 == _selectedTimeZoneId);
            }
            set
            {
                _selectedTimeZoneId = value.Item1;
                Modified = true;
                OnPropertyChanged(() => SelectedTimeZone);
            }
        }

        public bool UseCustomShiftHours
        {
            get
            {
                return _useCustomShiftHours;
            }
            set
            {
                _useCustomShiftHours = value;
                Modified = true;
                OnPropertyChanged(() => UseCustomShiftHours);
                // Turning custom hours on with no zone chosen falls back to the local zone, so the
                // selector shows a value.
                RefreshSelectedTimezone();
            }
        }

        public bool Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                // Only a real change touches the save command: its IsActive flag follows Modified,
                // and CanExecuteChanged is raised so bound controls query CanSave again.
                if (_modified != value)
                {
                    _modified = value;
                    if (_saveCommand != null)
                    {
                        ((DelegateCommand)_saveCommand).IsActive = _modified;
                        ((DelegateCommand)_saveCommand).RaiseCanExecuteChanged();
                    }
                    OnPropertyChanged(() => Modified);
                }
            }
        }

        private void InitialiseTimeZones()
        {
            TimeZones = new List<Tuple<string, string>>();
            TimeZones.AddRange(TimeZoneInfo.GetSystemTimeZones().Select(x => new Tuple<string, string>(x.Id, x.DisplayName)));

            // With custom hours, a missing user zone falls back to the machine's local zone;
            // otherwise the user's zone is kept as is, possibly null.
            if (UseCustomShiftHours)
            {
                _selectedTimeZoneId = _userViewModel.Timezone ?? TimeZoneInfo.Local.Id;
            }
            else
            {
                _selectedTimeZoneId = _userViewModel.Timezone;
            }
        }

        private void InitialiseShiftHours()
        {
            ShiftHours = new ObservableCollection<UserShiftHourViewModel>();

            DaysOfWeek.ForEach(x =>
            {
                if (_userViewModel.Shift != null && _userViewModel.Shift.ShiftHours.ContainsKey(x))
                {
                    ShiftHours.Add(new UserShiftHourViewModel(_userViewModel.Shift.ShiftHours[x]));
                }
                else
                {
                    ShiftHours.Add(new UserShiftHourViewModel(x));
                }
            });

            // Any property change on any row, including a rejected time edit, marks the editor
            // modified.
            ShiftHours.ForEach(x => x.PropertyChanged += (s, e) => Modified = true);

            // A null Shift gives false through the ?? fallback, an inherited shift gives false,
            // and a non-inherited shift gives true.
            _useCustomShiftHours = !_userViewModel.Shift?.IsInheritedFromDepartment ?? false;
        }

        private void ConfigureGlobalCommands()
        {
            // Reading SaveCommand here creates the command, so _saveCommand is non-null for the
            // cast below and for later Modified updates.
            GlobalEditUserCommands.SaveCommand.RegisterCommand(SaveCommand);
            GlobalEditUserCommands.CloseCommand.RegisterCommand(CloseCommand);
            ((DelegateCommand)_saveCommand).IsActive = false;
        }

        private void RefreshSelectedTimezone()
        {
            if(_selectedTimeZoneId == null)
            {
                _selectedTimeZoneId = TimeZoneInfo.Local.Id;
                OnPropertyChanged(() => SelectedTimeZone);
            }
        }

        private bool CanSave()
        {
            return Modified;
        }

        private void OnSave()
        {
            if (_useCustomShiftHours)
            {
                // Builds a fresh shift that keeps the existing Version, or 0 when there is none,
                // and fills it with the active rows only; inactive days are left out of the
                // dictionary.
                _userViewModel.Shift = new UserShift
                {
                    Version = _userViewModel.Shift?.Version ?? 0,
                    ShiftHours = new Dictionary<DayOfWeek, ShiftHour>(),
                    IsInheritedFromDepartment = false
                };
                _userViewModel.Timezone = _selectedTimeZoneId;
                ShiftHours.Where(x => x.IsActive).ForEach(y =>
                {
                    _userViewModel.Shift.ShiftHours.Add(y.DayOfTheWeek, new ShiftHour
                    {
                        DayOfTheWeek = y.DayOfTheWeek,
                        StartTime = y.StartTime,
                        EndTime = y.EndTime
                    });
                });
            }
            else if (_userViewModel.Shift != null)
            {
                // Going back to department hours only flags the existing shift as inherited; its
                // stored hours and the user's zone stay unchanged, and with no shift nothing is
                // written.
                _userViewModel.Shift.IsInheritedFromDepartment = true;
            }
            // Clearing Modified disables save again until the next edit.
            Modified = false;
        }

        private void OnClose(CancelEventArgs e)
        {
            if (_modified)
            {
                // Cancels the close request while edits are unsaved.
                e.Cancel = true;
            }
        }
    }

}
