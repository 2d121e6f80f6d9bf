// The client API (018: TaskConverter uses TimeTracking.TimeTracker) and the client models (040: TaskViewModel uses
// TimeTracking.ITimeTrackerInternal) reach this part's internal time-tracking types.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("TalraLio.Client.API")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("TalraLio.Client.Models")]
