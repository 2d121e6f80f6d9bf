namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;

    using API.Data.Constants;

    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class KaraokeUserSettings : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            Guid audioHighlightId = new Guid("{E1231C95-E9AD-4F33-8824-1289B4D2F6FA}");
            Guid scrollToHighlightId = new Guid("{A39AB265-36AA-4C08-B3BE-28EBE8ABDF29}");

            this.Sql(
                $"INSERT INTO UserSettings (Id, SettingKey, SettingValue, Type)" +
                $"VALUES ('{audioHighlightId}', '{UserSettingKeys.KaraokeAudioHighlight}', 'true', 6)");

            this.Sql(
                $"INSERT INTO UserSettings (Id, SettingKey, SettingValue, Type)" +
                $"VALUES ('{scrollToHighlightId}', '{UserSettingKeys.KaraokeScrollToHighlight}', 'true', 6)");
        }
        
        public override void Down()
        {
            this.Sql($"DELETE FROM UserSettings WHERE SettingKey = '{UserSettingKeys.KaraokeAudioHighlight}'");
            this.Sql($"DELETE FROM UserSettings WHERE SettingKey = '{UserSettingKeys.KaraokeScrollToHighlight}'");
        }

        string IMigrationMetadata.Id
        {
            get { return "201610181516318_KaraokeUserSettings"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly global::System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(KaraokeUserSettings));
    }
}
