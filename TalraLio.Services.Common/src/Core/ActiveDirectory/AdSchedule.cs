/*
 * Holds the data contracts for directory synchronisation and the logic that times it. AdSchedule
 * checks and normalises a unit, frequency, time of day and set of days when it is built in code.
 * Scheduler.GetDateTimeOfNextSync moves one step on from a last sync time, and the two
 * NextFutureSync methods repeat that step until the result is no longer in the past, measured
 * against local or UTC now. GetSynchronisationSummary turns a schedule into text from localised
 * resource strings, listing days through DaysOfWeekAsString and GetDaysOfWeekAsDayOfWeekList. The
 * other classes carry job, action, deletion and group records, and AdUtilities tests a Windows
 * identity for Domain Admins membership.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Properties = TalraLio.Services.Common.Properties;

namespace TalraLio.Core.ActiveDirectory
{
    #region UserAction

    /// <summary>
    /// Pairs an Action with the TalraLioUser it applies to.
    /// </summary>
    [DataContract]
    public class UserAction
    {
        [DataMember]
        public Action Action { get; set; }

        [DataMember]
        public TalraLioUser User { get; set; }
    }

    #endregion

    #region AdSchedule class

    /// <summary>
    /// The constructor checks hold only for instances built in code; DataContractSerializer does
    /// not run constructors, so a deserialised schedule carries whatever values the data held.
    /// </summary>
    [DataContract]
    public class AdSchedule
    {
        [DataMember]
        public bool Enabled { get; set; }

        [DataMember]
        // allowable values are "minutes", "hours", "days" or "weeks"
        public string Unit { get; set; }

        [DataMember]
        public int Frequency { get; set; }

        [DataMember]
        public TimeSpan AtTime { get; set; }

        [DataMember]
        public DaysOfWeek OnDays { get; set; }

        /// <summary>
        /// The shorter overloads default the time to midnight, the days to None and Enabled to
        /// true; with no days, the weeks unit always throws through these overloads.
        /// </summary>
        public AdSchedule(string unit, int frequency)
            : this(unit, frequency, new TimeSpan(0), DaysOfWeek.None, true)
        {
        }

        public AdSchedule(string unit, int frequency, TimeSpan atTime)
            : this(unit, frequency, atTime, DaysOfWeek.None, true)
        {
        }

        public AdSchedule(string unit, int frequency, TimeSpan atTime, DaysOfWeek onDays)
            : this(unit, frequency, atTime, onDays, true)
        {
        }

        public AdSchedule(string unit, int frequency, TimeSpan atTime, DaysOfWeek onDays, bool enabled)
        {
            // Every path that returns overwrites these defaults, so they never appear on a
            // finished object.
            this.OnDays = DaysOfWeek.None;
            this.AtTime = TimeSpan.MinValue;
            this.Unit = "";
            this.Frequency = 0;
            this.Enabled = false;

            // Only days and weeks use a time of day, so only they require it to fall within
            // [00:00, 24:00).
            if (unit == "days" || unit == "weeks")
            {
                if (atTime < TimeSpan.Zero || atTime >= TimeSpan.FromHours(24))
                {
                    throw new ArgumentOutOfRangeException("unit", "Invalid time was specified for daily schedule");
                }
            }
            if (unit == "weeks")
            {
                if (onDays == DaysOfWeek.None)
                {
                    throw new ArgumentException("No days of the week were specified for schedule");
                }
                // A week with every day becomes a daily schedule with no day list. The weekly
                // frequency check below still runs, so such a schedule ends up as days with
                // frequency 1.
                if (onDays == DaysOfWeek.All)
                {
                    unit = "days";
                    onDays = DaysOfWeek.None;
                }
                if (frequency > 1)
                {
                    throw new ArgumentOutOfRangeException("frequency",
                        "Synchronisation can occur weekly at most");
                }
                // For All this stores None, from the conversion above.
                this.OnDays = onDays;
            }

            // This check covers every unit, including any string outside the four ScheduleUnits
            // values, which otherwise passes unchecked.
            if (frequency < 1)
            {
                throw new ArgumentOutOfRangeException("frequency", "Synchronisation must happen at least once");
            }

            this.Unit = unit;
            this.Frequency = frequency;
            // Drops days, seconds and fractions: 09:30:45 becomes 09:30. For units that skip the
            // range check, 1.02:15:00 becomes 02:15.
            this.AtTime = new TimeSpan(0, atTime.Hours, atTime.Minutes, 0, 0);
            this.Enabled = enabled;
        }

        /// <summary>
        /// The constructor and Scheduler compare against matching string literals as well as these
        /// constants, so the values must stay identical.
        /// </summary>
        public class ScheduleUnits
        {
            public const string Minutes = "minutes";
            public const string Hours = "hours";
            public const string Days = "days";
            public const string Weeks = "weeks";
        }
    }

    #endregion

    #region AdJobData class

    [DataContract]
    public class AdJobData
    {
        [DataMember]
        public Guid Guid { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int Status { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        /// <summary>
        /// Either build the record property by property or set every member at once;
        /// deserialisation assigns the data members directly.
        /// </summary>
        public AdJobData()
        {
        }

        public AdJobData(Guid guid, string description, int status, DateTime date)
        {
            this.Guid = guid;
            this.Description = description;
            this.Status = status;
            this.Date = date;
        }
    }

    #endregion

    #region AdActionData class

    [DataContract]
    public class AdActionData
    {
        [DataMember]
        public Guid ActionGuid { get; set; }

        [DataMember]
        public Guid AdJobGuid { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public int Status { get; set; }

        [DataMember]
        public string ErrorText { get; set; }

        public AdActionData()
        {
        }

        public AdActionData(Guid actionGuid, Guid adJobGuid, string name, string username, int status, string errorText)
        {
            this.ActionGuid = actionGuid;
            this.AdJobGuid = adJobGuid;
            this.Name = name;
            this.Username = username;
            this.Status = status;
            this.ErrorText = errorText;
        }
    }

    #endregion

    /// <summary>
    /// Records a TalraLioUser marked for deletion, with the time of marking and a count of
    /// outstanding dictations.
    /// </summary>
    [DataContract]
    public class PendingDeletion
    {
        public PendingDeletion()
        {
        }

        public PendingDeletion(TalraLioUser user, DateTime dateWhenSetToPendingDeletion, int outstandingDictationCount)
        {
            this.User = user;
            this.DateWhenSetToPendingDeletion = dateWhenSetToPendingDeletion;
            this.OutstandingDictationCount = outstandingDictationCount;
        }

        [DataMember]
        public TalraLioUser User { get; set; }

        [DataMember]
        public DateTime DateWhenSetToPendingDeletion { get; set; }

        [DataMember]
        public int OutstandingDictationCount { get; set; }
    }

    #region Scheduler class

    public static class Scheduler
    {
        /// <summary>
        /// This is a non-readonly static, so any assignment changes it for the whole process.
        /// </summary>
        public static TimeSpan ScheduleInterval = TimeSpan.FromMinutes(5);

        /// <summary>
        /// Walks the lowest seven bits of the flags in ascending order. Each set bit maps to the
        /// DaysOfWeek member with that value and then, by name, to System.DayOfWeek. Higher bits
        /// are ignored, and None gives an empty list.
        /// </summary>
        public static List<DayOfWeek> GetDaysOfWeekAsDayOfWeekList(DaysOfWeek days)
        {
            List<DayOfWeek> daysOfWeek = new List<DayOfWeek>();

            for (int i = 0; i < 7; i++)
            {
                int compareBit = (int)Math.Pow(2.0, i);
                if ((compareBit & (int)days) > 0)
                {
                    string dayOfWeekName = ((DaysOfWeek)compareBit).ToString();
                    // Enum.Parse throws ArgumentException when the name has no DayOfWeek member,
                    // so the single-bit DaysOfWeek names must match those of DayOfWeek.
                    DayOfWeek d = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), dayOfWeekName);
                    daysOfWeek.Add(d);
                }
            }
            return daysOfWeek;
        }

        // Given the time of the last sync and the schedule calculate the time when the next sync is to be run
        public static DateTime GetDateTimeOfNextSync(DateTime dateTimeLastSync, AdSchedule schedule)
        {
            DateTime dateTimeOfNextSync = DateTime.MinValue;
            // Minutes, hours and days add Frequency units to the last sync. Weeks ignores
            // Frequency and walks forward to the next scheduled weekday.
            if (schedule.Unit != "weeks")
            {
                TimeSpan intervalSinceLastSync = TimeSpan.Zero;
                // An unknown unit leaves the interval at zero, so the result equals the last sync
                // time.
                switch (schedule.Unit)
                {
                    case "minutes":
                        intervalSinceLastSync = TimeSpan.FromMinutes(schedule.Frequency);
                        break;
                    case "hours":
                        intervalSinceLastSync = TimeSpan.FromHours(schedule.Frequency);
                        break;
                    case "days":
                        intervalSinceLastSync = TimeSpan.FromDays(schedule.Frequency);
                        break;
                }
                dateTimeOfNextSync = dateTimeLastSync.Add(intervalSinceLastSync);
            }
            else
            {
                // The walk below ends only if this list is non-empty; the constructor rejects None
                // for weeks.
                List<DayOfWeek> daysOFWeekInSchedule = GetDaysOfWeekAsDayOfWeekList(schedule.OnDays);
                dateTimeOfNextSync = dateTimeLastSync;
                // A sync on a scheduled day at or after AtTime has used that day's run, so the
                // search starts the next day. Example with Monday and Thursday at 09:00: a Monday
                // 10:00 sync moves to Tuesday, the loop steps to Thursday, and the result is
                // Thursday 09:00. A Monday 08:00 sync stays on Monday and yields Monday 09:00.
                if (daysOFWeekInSchedule.Contains(dateTimeLastSync.DayOfWeek) &&
                    dateTimeLastSync.TimeOfDay >= schedule.AtTime)
                {
                    dateTimeOfNextSync = dateTimeLastSync.AddDays(1);
                }

                while (!daysOFWeekInSchedule.Contains(dateTimeOfNextSync.DayOfWeek))
                {
                    dateTimeOfNextSync = dateTimeOfNextSync.AddDays(1);
                }
            }

            // Replaces the time of day with AtTime. A daily schedule of frequency 2 at 09:00 after
            // a Monday 14:10 sync gives Wednesday 09:00, not 14:10.
            if (schedule.Unit == "days" || schedule.Unit == "weeks")
            {
                dateTimeOfNextSync = dateTimeOfNextSync.Date.Add(schedule.AtTime);
            }
            return dateTimeOfNextSync;
        }

        /// <summary>
        /// A MinValue last sync is returned unchanged. Otherwise steps are taken until the result
        /// is at or after local now, so a time already in the future comes back as it is.
        /// </summary>
        public static DateTime GetDateTimeOfNextFutureSync(DateTime dateTimeLastSync, AdSchedule schedule)
        {
            DateTime dateTimeOfNextFutureSync = dateTimeLastSync;
            if (dateTimeLastSync != DateTime.MinValue)
            {
                while (dateTimeOfNextFutureSync < DateTime.Now)
                {
                    DateTime nextSync = GetDateTimeOfNextSync(dateTimeOfNextFutureSync, schedule);
                    // Stops when a step does not move forward, such as the zero interval of an
                    // unknown unit, which would otherwise loop forever.
                    if (nextSync <= dateTimeOfNextFutureSync)
                    {
                        break;
                    }
                    dateTimeOfNextFutureSync = nextSync;
                }
            }
            return dateTimeOfNextFutureSync;
        }

        /// <summary>
        /// Runs the same walk against DateTime.UtcNow. DateTime comparison ignores Kind, so the
        /// last sync time must already be in UTC for the result to mean anything.
        /// </summary>
        public static DateTime GetUtcDateTimeOfNextFutureSync(DateTime dateTimeLastSync, AdSchedule schedule)
        {
            DateTime dateTimeOfNextFutureSync = dateTimeLastSync;
            if (dateTimeLastSync != DateTime.MinValue)
            {
                while (dateTimeOfNextFutureSync < DateTime.UtcNow)
                {
                    DateTime nextSync = GetDateTimeOfNextSync(dateTimeOfNextFutureSync, schedule);
                    if (nextSync <= dateTimeOfNextFutureSync)
                    {
                        break;
                    }
                    dateTimeOfNextFutureSync = nextSync;
                }
            }
            return dateTimeOfNextFutureSync;
        }

        /// <summary>
        /// A null schedule gives "-". The singular format takes only the unit text, and the plural
        /// one takes the frequency and then the unit text. Days and weeks append the time, and
        /// weeks also append the day list.
        /// </summary>
        public static string GetSynchronisationSummary(AdSchedule schedule)
        {
            string plural = Properties.Resources.FormatPluralFrequency;
            string single = Properties.Resources.FormatSingularFrequency;

            string intervalText = "";
            string output = "-";
            if (schedule != null)
            {
                switch (schedule.Unit)
                {
                    case AdSchedule.ScheduleUnits.Minutes:
                        intervalText = schedule.Frequency == 1
                            ? Properties.Resources.Minute
                            : Properties.Resources.Minutes;
                        break;
                    case AdSchedule.ScheduleUnits.Hours:
                        intervalText = schedule.Frequency == 1 ? Properties.Resources.Hour : Properties.Resources.Hours;
                        break;
                    case AdSchedule.ScheduleUnits.Days:
                        intervalText = schedule.Frequency == 1 ? Properties.Resources.Day : Properties.Resources.Days;
                        break;
                    case AdSchedule.ScheduleUnits.Weeks:
                        // Weeks always uses the singular word, matching the constructor's limit of
                        // frequency 1.
                        intervalText = Properties.Resources.Week;
                        break;
                }
                if (schedule.Frequency == 1)
                {
                    output = string.Format(single, intervalText);
                }
                else
                {
                    output = string.Format(plural, schedule.Frequency, intervalText);
                }
                if (schedule.Unit == "days" || schedule.Unit == "weeks")
                {
                    string dayPart = Properties.Resources.FormatAtTime;
                    // The TimeSpan's ticks become a DateTime on the first day of year one, so
                    // DateTime format items in the resource string apply to the time.
                    output += string.Format(dayPart, new DateTime(schedule.AtTime.Ticks));
                }
                if (schedule.Unit == "weeks")
                {
                    string weekPart = Properties.Resources.FormatOnDays;
                    string days = DaysOfWeekAsString(schedule.OnDays);
                    output += string.Format(weekPart, days);
                }
            }
            return output;
        }

        /// <summary>
        /// None yields an empty string and Weekdays a single resource word. Any other value, All
        /// included, lists each set day by its localised name.
        /// </summary>
        private static string DaysOfWeekAsString(DaysOfWeek days)
        {
            string results = "";
            switch (days)
            {
                case DaysOfWeek.None:
                    break;
                case DaysOfWeek.Weekdays:
                    results = TalraLio.Services.Common.Properties.Resources.Weekdays;
                    break;
                default:
                    List<DayOfWeek> daysOfWeekList = GetDaysOfWeekAsDayOfWeekList(days);
                    foreach (DayOfWeek d in daysOfWeekList)
                    {
                        // GetString uses the DayOfWeek name as the resource key and returns null
                        // when there is no entry, which appends nothing.
                        results += TalraLio.Services.Common.Properties.Resources.ResourceManager.GetString(d.ToString());
                        results += ", ";
                    }
                    // Removes the trailing separator, so two days read "A, B" rather than "A, B,
                    // ".
                    results = results.Trim(new char[] { ',', ' ' });
                    break;
            }
            return results;
        }

    }

    #endregion

    #region AdUtilities class

    public class AdUtilities
    {
        /// <summary>
        /// Determines whether this user is a domain administrator.
        /// </summary>
        /// <remarks>
        /// This checks for this user being in the AD group DomainAdmins
        /// </remarks>
        /// <param name="userId">The user id.</param>
        /// <returns>
        /// 	<c>true</c> if the specified user id is a domain admin; otherwise, <c>false</c>.
        /// </returns>
        public static bool UserIsADomainAdmin(System.Security.Principal.WindowsIdentity userId)
        {
            System.Security.Principal.WindowsPrincipal user;
            System.Security.Principal.SecurityIdentifier domainAdminsGroup;

            user = new System.Security.Principal.WindowsPrincipal(userId);

            // AccountDomainAdminsSid is relative to a domain, so it is combined with the user's
            // own account domain SID to form that domain's Domain Admins group SID.
            domainAdminsGroup = new System.Security.Principal.SecurityIdentifier(
                System.Security.Principal.WellKnownSidType.AccountDomainAdminsSid, userId.User.AccountDomainSid);

            // IsInRole with a SID checks the groups held in the identity's token.
            return user.IsInRole(domainAdminsGroup);
        }
    }

    #endregion

    #region ADGroupAction class

    /// <summary>
    /// Pairs an Action with an ADGroup.
    /// </summary>
    [DataContract]
    public class ADGroupAction
    {
        [DataMember]
        public Action Action { get; set; }

        [DataMember]
        public ADGroup AdGroup { get; set; }
    }

    #endregion

    #region ADGroup class

    /// <summary>
    /// CompanyGuid and the three Mapped members are nullable, so a group can be held here with no
    /// company or mapping set.
    /// </summary>
    [DataContract]
    public class ADGroup
    {
        [DataMember]
        public Guid ObjectGuid { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DistinguishedName { get; set; }

        [DataMember]
        public Guid? CompanyGuid { get; set; }

        [DataMember]
        public byte? MappedType { get; set; }

        [DataMember]
        public Guid? MappedGuid { get; set; }

        [DataMember]
        public string MappedValue { get; set; }
    }

    #endregion
}
