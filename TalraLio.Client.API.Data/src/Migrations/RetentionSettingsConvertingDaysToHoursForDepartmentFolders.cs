/*
 * Converts one stored setting from days to hours, renaming its key and capping the result at 168
 * hours. Rollback does nothing.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;

    public partial class RetentionSettingsConvertingDaysToHoursForDepartmentFolders : DbMigration
    {
        public override void Up()
        {
            var maxHours = 168;
            Guid DepartmentSecretariesFoldersCompletedHoursSetting = new Guid("{b990adf5-6743-4521-b491-73b04648e1a5}");

            // For example, a stored 3 becomes 72, while 10 would give 240 and is capped to 168.
            // Only the row with the given Id changes.
            Sql(string.Format("UPDATE UserSettings SET SettingKey = 'FoldersSecretariesCompletedHours', SettingValue = CASE WHEN CAST(SettingValue AS INT) * 24 > {0} THEN {0} ELSE CAST(SettingValue AS INT) * 24 END WHERE Id = '{1}'", maxHours, DepartmentSecretariesFoldersCompletedHoursSetting));
        }
        
        public override void Down()
        {
           
        }
    }
}
