using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;
using TalraLio.NetCommon;

namespace TalraLio.Client.API.Data.Migrations
{
    /// <summary>
    /// Upgrade_5_0_1_0
    /// </summary>
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class Upgrade_5_0_1_0 : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Up
        /// </summary>
        public override void Up()
        {
            Sql("INSERT INTO Files (Id, Path)Values ('"+ PelriRo.Icons.SRSpeechRecognition +"', 'Icons\\SRIcon-16x16.png')");
            Sql("INSERT INTO Files (Id, Path)Values ('"+ PelriRo.Icons.SRProofReading +"', 'Icons\\ProofIcon-16x16.png')");
            Sql("INSERT INTO Files (Id, Path)Values ('"+ PelriRo.Icons.SRFailed +"', 'Icons\\FailedIcon-16x16.png')");

            AddColumn("dbo.Tasks", "TranscriptionIconId", c => c.Guid(nullable: true));
            AddForeignKey("dbo.Tasks", "TranscriptionIconId", "dbo.Files", "Id");

            AddColumn("dbo.Tasks", "EffortEstimate", c => c.Int(nullable: true));

            AddColumn("dbo.SyncData", "ForceFullRefresh", c => c.Boolean(nullable: false, defaultValue: false));
            Sql("UPDATE SyncData SET ForceFullRefresh = 'true'");

            AddColumn("dbo.WorkType", "EffortMultiplier", c => c.Double(nullable: false, defaultValue: 0.0));
            AddColumn("dbo.WorkType", "DefaultEffort", c => c.Int(nullable: false, defaultValue: 0));

            AddColumn("dbo.Tasks", "ProfilingSourceId", c => c.Guid());
        }
        
        /// <summary>
        /// Down
        /// </summary>
        public override void Down()
        {
            DropColumn("dbo.Tasks", "EffortEstimate");

            DropColumn("dbo.WorkType", "DefaultEffort");
            DropColumn("dbo.WorkType", "EffortMultiplier");

            DropColumn("dbo.Tasks", "ProfilingSourceId");
        }

        string IMigrationMetadata.Id
        {
            get { return "201601051506561_Upgrade_5_0_1_0"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(Upgrade_5_0_1_0));
    }
}
