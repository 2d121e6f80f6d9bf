/*
 * Writes the starting content of a newly created client database and then saves it: migration
 * history rows, a root folder, state and status icon file records, and default user settings. The
 * history step runs on the raw connection at once, while the entity rows are only tracked by the
 * context until the closing SaveChanges. DatabaseInitialiser calls it after creating the database,
 * and FullRefreshDatabaseInitialiser calls it after a drop and create.
 */
using System;
using System.Data.Entity;
using TalraLio.Client.API.Data.Constants;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Migrations;
using TalraLio.Client.API.Data.Model;
using TalraLio.NetCommon;

namespace TalraLio.Client.API.Data.Initialisation
{
    internal class DefaultDatabaseSeeder
    {
        public static void Seed(IDbContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            var migrationMetadata = MigrationHistoryHelper.GetMigrationMetadata(typeof(DefaultDatabaseSeeder).Assembly);
            // The connection is opened here because the history helpers run commands on it
            // directly rather than through the context.
            context.Connection.Open();
            // Existing history rows are cleared and replaced with one row per migration class in
            // this assembly. A later migrator then finds every one of them already applied to the
            // freshly created schema.
            MigrationHistoryHelper.DeleteAllMigrationHistory(context.Connection);
            MigrationHistoryHelper.PopulateMigrationHistory(context.Connection, migrationMetadata);

            // The hidden root folder has an empty parent id and order -1. Its id comes from the
            // shared folder constants.
            context.GetSet<Folder>().Add(new Folder { Deleted = false, Id = PelriRo.Folders.Local, Name = "Root", Order = -1, ParentId = Guid.Empty, Type = 0, Visible = false, IsExpanded = false});

            AddFiles(context.GetSet<File>());
            AddDefaultSettings(context.GetSet<UserSetting>());

            context.SaveChanges();

        }

        private static void AddDefaultSettings(IDbSet<UserSetting> settings)
        {         
            var id = new Guid("{E1231C95-E9AD-4F33-8824-1289B4D2F6FA}");
            var scroll = new Guid("{A39AB265-36AA-4C08-B3BE-28EBE8ABDF29}");
            var foldersCompleted = new Guid("{4d0a26b3-5a9e-4b32-90be-23c5eead547c}");
            var foldersWIP = new Guid("{1a118886-e011-437b-8878-e10d8dcabd53}");
            var foldersSecretariesCompleted = new Guid("{b990adf5-6743-4521-b491-73b04648e1a5}");

            // Values are stored as strings, and the Type field records how each one is read, here
            // as Boolean or Int.
            settings.Add(new UserSetting() { Id = id, SettingKey = UserSettingKeys.KaraokeAudioHighlight, SettingValue = "true", Type = (int)CachedUserSettingKeyType.Boolean});
            settings.Add(new UserSetting() { Id = scroll, SettingKey = UserSettingKeys.KaraokeScrollToHighlight, SettingValue = "true", Type = (int)CachedUserSettingKeyType.Boolean });

            settings.Add(new UserSetting() { Id = foldersCompleted, SettingKey = UserSettingKeys.FoldersCompletedCompletedDays, SettingValue = "1", Type = (int)CachedUserSettingKeyType.Int });
            settings.Add(new UserSetting() { Id = foldersWIP, SettingKey = UserSettingKeys.FoldersWIPCompletedDays, SettingValue = "0", Type = (int)CachedUserSettingKeyType.Int });
            settings.Add(new UserSetting() { Id = foldersSecretariesCompleted, SettingKey = UserSettingKeys.FoldersSecretariesCompletedHours, SettingValue = "24", Type = (int)CachedUserSettingKeyType.Int });
        }
        private static void AddFiles(IDbSet<File> files)
        {
            // Each file's id is the id of the state or icon it stands for, so a task's state id
            // can be used directly as a File id when its state icon is looked up. Paths are
            // relative.
            files.Add(new File { Id = PelriRo.DictationState.InProgress, FilePath = "Icons\\InProgress-16x16.png" });
            files.Add(new File { Id = PelriRo.DictationState.Pending, FilePath = "Icons\\Pending-16x16.png" });
            files.Add(new File { Id = PelriRo.DictationState.Complete, FilePath = "Icons\\Completed-16x16.png" });
            files.Add(new File { Id = PelriRo.DictationState.AwaitingSplit, FilePath = "Icons\\AwaitingSplit-16x16.png" });
            files.Add(new File { Id = PelriRo.DictationState.FailedSplit, FilePath = "Icons\\FailedSplit-16x16.png" });
            // A task's state icon is a required reference (folder lists join on it): the author's draft and
            // sent dictations need theirs too.
            files.Add(new File { Id = PelriRo.DictationState.Draft, FilePath = "Icons\\Draft-16x16.png" });
            files.Add(new File { Id = PelriRo.DictationState.Send, FilePath = "Icons\\Send-16x16.png" });
            files.Add(new File { Id = PelriRo.DictationState.Sent, FilePath = "Icons\\Sent-16x16.png" });
            files.Add(new File { Id = PelriRo.Icons.EscalateImminent, FilePath = "Icons\\Imminent-16x16.png" });
            files.Add(new File { Id = PelriRo.Icons.EscalateOccurred, FilePath = "Icons\\Overdue-16x16.png" });
            files.Add(new File { Id = PelriRo.Icons.SRSpeechRecognition, FilePath = "Icons\\SRIcon-16x16.png" });
            files.Add(new File { Id = PelriRo.Icons.SRProofReading, FilePath = "Icons\\ProofIcon-16x16.png" });
            files.Add(new File { Id = PelriRo.Icons.SRFailed, FilePath = "Icons\\FailedIcon-16x16.png" });
        }
    }
}
