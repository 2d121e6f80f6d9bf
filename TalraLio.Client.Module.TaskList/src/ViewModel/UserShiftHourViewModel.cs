/*
 * Wraps one ShiftHour for a single weekday as a bindable row. The day is read-only, and the start
 * and end times are editable but must keep start before end. Rows built from an existing ShiftHour
 * start active. Rows built from only a day get the 09:00 to 17:30 default and start inactive,
 * because _isActive keeps its default false. IsActive is held only by the row, not by the
 * ShiftHour.
 */
using TalraLio.Client.API.Model;
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.Linq.Expressions;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public class UserShiftHourViewModel : BindableBase
    {
        public static TimeSpan DefaultStartTime = new TimeSpan(9, 0, 0);
        public static TimeSpan DefaultEndTime = new TimeSpan(17, 30, 0); 
        private bool _isActive;
        private readonly ShiftHour _shiftHour;

        public UserShiftHourViewModel(ShiftHour shiftHour)
        {
            _shiftHour = shiftHour;
            _isActive = true;
        }
        public UserShiftHourViewModel(DayOfWeek dayOfWeek)
        {
            _shiftHour = CreateDefaultShiftHour(dayOfWeek);
        }

        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                _isActive = value;
                OnPropertyChanged(() => IsActive);
            }
        }

        public DayOfWeek DayOfTheWeek
        {
            get
            {
                return _shiftHour.DayOfTheWeek;
            }
        }

        public TimeSpan StartTime
        {
            get
            {
                return _shiftHour.StartTime;
            }
            set
            {
                // An edit that would not leave start before end is dropped, yet the notification
                // still fires so the view re-reads the stored value; with end 17:30, setting start
                // to 18:00 keeps the old start and the field snaps back.
                if(value < EndTime)
                {
                    _shiftHour.StartTime = value;
                }
                OnPropertyChanged(() => StartTime);
            }
        }

        public TimeSpan EndTime
        {
            get
            {
                return _shiftHour.EndTime;
            }
            set
            {
                if(value > StartTime)
                {
                    _shiftHour.EndTime = value;
                }
                OnPropertyChanged(() => EndTime);
            }
        }
        private static ShiftHour CreateDefaultShiftHour(DayOfWeek dayOfWeek)
        {
            return new ShiftHour
            {
                DayOfTheWeek = dayOfWeek,
                StartTime = DefaultStartTime,
                EndTime = DefaultEndTime
            };
        }
    }
}
