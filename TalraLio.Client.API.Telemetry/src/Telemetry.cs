/*
 * Groups fixed strings for reporting user activity: categories, event names, property field names
 * and field values. Wherever these are passed into telemetry, the text is what is stored. Renaming
 * a constant is therefore harmless, but changing its value changes the recorded name or key.
 */
namespace TalraLio.Client.API.Telemetry
{
    public static class Telemetry
    {
        /// <summary>
        /// Client.TrackEvent stamps UserAction under the Category key on every event, unless the
        /// caller's properties replace it.
        /// </summary>
        public static class Categories
        {
            public const string UserAction = "UserAction";
            public const string Technical = "Technical";
        }

        /// <summary>
        /// The exact text, spaces and case included, is the whole event name; some entries are
        /// spaced phrases and some single words.
        /// </summary>
        public static class EventNames
        {
            public const string Login = "Login";
            public const string Logout = "Logout";
            public const string SendTask = "Task Sent";
            public const string SaveTask = "Save Task Changes";
            public const string DiscardTask = "Discard Task Changes";
            public const string PasswordProtection = "Task Password Protected";
            public const string Attach = "Attach";
            public const string ImportVoice = "Import Voice File";
            public const string FolderWatch = "FolderWatch Task Sent";
            public const string RecallTasks = "Tasks Recalled";
            public const string UnlockTasks = "Tasks Unlocked";
            public const string DeleteTasks = "Tasks Deleted";
            public const string SplitTask = "Task Split";
            public const string CancelTasks = "Tasks Canceled";
            public const string SearchToggle = "Search Toggled On";
            public const string SearchTasks = "Tasks Searched";
            public const string ProfilingPlugin = "Profiling Plugin Initiated";
            public const string MiniPlayer = "Mini Player";
            public const string SyncPayloadReceived = "SyncPayloadReceived";
            public const string ReSyncPayloadReceived = "ReSyncPayloadReceived";
        }

        /// <summary>
        /// Keys for caller property dictionaries. None equals a PropertyKeys name, so
        /// AddStandardProperties, which uses Add, does not throw on them; for example "Broker
        /// address" sits beside "BrokerAddress".
        /// </summary>
        public static class FieldNames
        {
            public const string Action = "Action";
            public const string Type = "Type";
            public const string TaskId = "Task Id";
            public const string DictationLength = "Dictation Length";
            public const string Attachments = "Attachments";
            public const string AttachmentSizes = "AttachmentSizes";
            public const string Comments = "Comments";
            public const string EffortEstimate = "Effort Estimate";
            public const string RequiredBy = "Required By";
            public const string OnBehalfOf = "On Behalf Of";
            public const string Author = "Author";
            public const string CreatedBy = "Created By";
            public const string Count = "Count";
            public const string Source = "Source";
            public const string Mode = "Mode";
            public const string Version = "Version";
            public const string WorkTypeSelected = "Work Type selected";
            public const string FileType = "File Type";
            public const string PasswordProtected = "Password protected";
            public const string Overlap = "Overlap";
            public const string NumberOfSplits = "Number of splits";
            public const string BrokerAddress = "Broker address";
        }

        /// <summary>
        /// Fixed property values; VersionV2 is the string "2.0", not a number.
        /// </summary>
        public static class FieldValues
        {
            public const string VersionV2 = "2.0";
            public const string ActionSetPassword = "Set password";
            public const string ActionUnlockPassword = "Unlock protected audio";
            public const string ActionRemovePassword = "Remove password";
        }
    }
}
