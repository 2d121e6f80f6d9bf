/*
 * Up seeds three UserSettings rows, one for each folder completed-days key from UserSettingKeys,
 * each with SettingValue '2' and Type '1'; Down deletes rows by those same keys. The Ids and keys
 * are spliced into raw SQL with string.Format, so the key constants' text goes straight into the
 * statements.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class DefaultTaskRetention : DbMigration
    {
        public override void Up()
        {
            // These fixed GUIDs become the row Ids: accessMode goes with the WIP key, isEnabled
            // with the Completed key and department with the Secretaries key.
            Guid isEnabled = new Guid("{4d0a26b3-5a9e-4b32-90be-23c5eead547c}");
            Guid accessMode = new Guid("{1a118886-e011-437b-8878-e10d8dcabd53}");
            Guid department = new Guid("{b990adf5-6743-4521-b491-73b04648e1a5}");

            this.Sql("INSERT INTO UserSettings (Id, SettingKey, SettingValue, Type)" +
                string.Format("VALUES ('{0}', '{1}', '2', '1')",
                    accessMode, Client.API.Data.Constants.UserSettingKeys.FoldersWIPCompletedDays));

            this.Sql("INSERT INTO UserSettings (Id, SettingKey, SettingValue, Type)" +
                string.Format("VALUES ('{0}', '{1}', '2', '1')",
                    isEnabled, Client.API.Data.Constants.UserSettingKeys.FoldersCompletedCompletedDays));

            this.Sql("INSERT INTO UserSettings (Id, SettingKey, SettingValue, Type)" +
                string.Format("VALUES ('{0}', '{1}', '2', '1')",
                    department, Client.API.Data.Constants.UserSettingKeys.FoldersSecretariesCompletedDays));
        }

        public override void Down()
        {
            // Deletion matches SettingKey rather than Id, so every row holding one of these keys
            // is removed, not only the three rows Up inserted.
            this.Sql(string.Format("DELETE FROM UserSettings WHERE SettingKey = '{0}'",
                Client.API.Data.Constants.UserSettingKeys.FoldersWIPCompletedDays));

            this.Sql(string.Format("DELETE FROM UserSettings WHERE SettingKey = '{0}'",
                Client.API.Data.Constants.UserSettingKeys.FoldersCompletedCompletedDays));

            this.Sql(string.Format("DELETE FROM UserSettings WHERE SettingKey = '{0}'",
                Client.API.Data.Constants.UserSettingKeys.FoldersSecretariesCompletedDays));
        }
    }
}
