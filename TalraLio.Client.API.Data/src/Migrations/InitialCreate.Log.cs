/*
 * Defines the first schema migration for the client API database. Up builds sixteen tables with
 * their keys, indexes and six foreign keys, and Down removes every one of them again. The class is
 * partial: its other half supplies the migration Id, a null Source and the Target model snapshot
 * that Entity Framework 6 records when this migration runs. Up and Down must stay mirror images,
 * since Down is what rolls the database back to empty. The two methods share nothing but table,
 * column and index names, which are plain strings and must match exactly.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Diagnostics.CodeAnalysis;
    
    [ExcludeFromCodeCoverage]
    public partial class InitialCreate : DbMigration
    {
        /// <summary>
        /// Each CreateTable, CreateIndex or fluent Index and ForeignKey call here records a
        /// migration operation, which Entity Framework turns into SQL when the migration is
        /// applied.
        /// </summary>
        public override void Up()
        {
            // log has no foreign keys, and CreatedByGuid is only indexed, so the database does not
            // check that it names an existing row.
            CreateTable(
                "log",
                c => new
                    {
                        LogId = c.Guid(nullable: false),
                        CreatedByGuid = c.Guid(nullable: false),
                        Message = c.String(),
                        Level = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.LogId);
            
            // A standalone CreateIndex gets the default name built from its column, the same name
            // Down derives when it passes that column to DropIndex.
            CreateIndex("log", "CreatedByGuid");
            
            // A join table with a composite key, so each member and contact pair can appear only
            // once. It has no foreign keys, so its rows stay when a member or contact is removed.
            CreateTable(
                "member_contact",
                c => new
                    {
                        MemberGuid = c.Guid(nullable: false),
                        ContactGuid = c.Guid(nullable: false),
                        SortOrder = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.MemberGuid, t.ContactGuid });
            
            CreateTable(
                "contact_type",
                c => new
                    {
                        ContactTypeId = c.Guid(nullable: false),
                        CreatedByGuid = c.Guid(nullable: false),
                        Name = c.String(),
                        SortOrder = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ContactTypeId);
            
            CreateIndex("contact_type", "CreatedByGuid");
            
            // BlockStackId is an identity column, so the database assigns it. Deleting a
            // current_block row cascades to the block_stack rows that point to it. ParentBlockGuid
            // is indexed but has no constraint.
            CreateTable(
                "block_stack",
                c => new
                    {
                        BlockStackId = c.Int(nullable: false, identity: true),
                        StackGuid = c.Guid(nullable: false),
                        Name = c.String(),
                        Depth = c.Int(nullable: false),
                        Position = c.Int(nullable: false),
                        CurrentBlockGuid = c.Guid(nullable: false),
                        ParentBlockGuid = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.BlockStackId)
                .ForeignKey("current_block", t => t.CurrentBlockGuid, cascadeDelete: true)
                .Index(t => t.CurrentBlockGuid)
                .Index(t => t.ParentBlockGuid);
            
            CreateTable(
                "block_entry",
                c => new
                    {
                        BlockEntryId = c.Int(nullable: false, identity: true),
                        BlockGuid = c.Guid(nullable: false),
                        Text = c.String(),
                        Start = c.Int(nullable: false),
                        Length = c.Int(nullable: false),
                        Kind = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.BlockEntryId);
            
            // BlockTypeId is a plain int key without identity, so every insert must supply its
            // value.
            CreateTable(
                "block_type",
                c => new
                    {
                        BlockTypeId = c.Int(nullable: false),
                        BlockTypeGuid = c.Guid(nullable: false),
                        Name = c.String(),
                        SortOrder = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.BlockTypeId);
            
            CreateTable(
                "block",
                c => new
                    {
                        BlockGuid = c.Guid(nullable: false),
                        CreatedByGuid = c.Guid(nullable: false),
                        Name = c.String(),
                        Kind = c.Int(nullable: false),
                        Status = c.Int(nullable: false),
                        Version = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.BlockGuid)
                .Index(t => t.CreatedByGuid);
            
            CreateTable(
                "setting",
                c => new
                    {
                        SettingGuid = c.Guid(nullable: false),
                        Value = c.String(),
                        Kind = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.SettingGuid);
            
            // Content is nullable binary, while Size is a separate required int that the schema
            // does not derive from Content.
            CreateTable(
                "attachment",
                c => new
                    {
                        AttachmentId = c.Guid(nullable: false),
                        Content = c.Binary(),
                        Size = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.AttachmentId);
            
            // Position is a bigint here, unlike the int positions in block_stack. ExpiresOn may be
            // null, but UpdatedOn must always be set.
            CreateTable(
                "current_block",
                c => new
                    {
                        CurrentBlockGuid = c.Guid(nullable: false),
                        Position = c.Long(nullable: false),
                        ExpiresOn = c.DateTime(),
                        UpdatedOn = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.CurrentBlockGuid);
            
            CreateTable(
                "invite",
                c => new
                    {
                        InviteGuid = c.Guid(nullable: false),
                        InviteType = c.Int(nullable: false),
                        Status = c.Int(nullable: false),
                        IsAccepted = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.InviteGuid);
            
            // UserName is required and capped at 128 characters, but AccountGuid is the key. The
            // unique index on CreatedByGuid lets each member own at most one account, so inserting
            // a second account with the same CreatedByGuid fails. Deleting a member cascades to
            // its account. ContactTypeGuid is nullable and its key does not cascade, so an account
            // may have no contact type.
            CreateTable(
                "account",
                c => new
                    {
                        UserName = c.String(nullable: false, maxLength: 128),
                        Domain = c.String(),
                        AccountGuid = c.Guid(nullable: false),
                        ContactTypeGuid = c.Guid(),
                        Version = c.Int(nullable: false),
                        CreatedByGuid = c.Guid(nullable: false),
                        Status = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.AccountGuid)
                .ForeignKey("member", t => t.CreatedByGuid, cascadeDelete: true)
                .ForeignKey("contact_type", t => t.ContactTypeGuid)
                .Index(t => t.CreatedByGuid, unique: true)
                .Index(t => t.ContactTypeGuid);
            
            CreateTable(
                "device",
                c => new
                    {
                        DeviceGuid = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.DeviceGuid);
            
            // Unlike on account, ContactTypeGuid is required here. Its key does not cascade, so
            // the database rejects deleting a contact_type that a contact still references.
            CreateTable(
                "contact",
                c => new
                    {
                        ContactGuid = c.Guid(nullable: false),
                        ContactTypeGuid = c.Guid(nullable: false),
                        Name = c.String(),
                        Value = c.String(),
                        Locale = c.String(),
                        Region = c.String(),
                        Version = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ContactGuid)
                .ForeignKey("contact_type", t => t.ContactTypeGuid)
                .Index(t => t.ContactTypeGuid);
            
            // member references itself through CreatedByGuid without cascade. Each row must
            // therefore name an existing member, which may be the row's own MemberGuid. The string
            // columns are capped at 10, 1024 and 50 characters.
            CreateTable(
                "member",
                c => new
                    {
                        MemberGuid = c.Guid(nullable: false),
                        Initials = c.String(maxLength: 10),
                        DisplayName = c.String(maxLength: 1024),
                        Culture = c.String(maxLength: 50),
                        CreatedByGuid = c.Guid(nullable: false),
                        Version = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.MemberGuid)
                .ForeignKey("member", t => t.CreatedByGuid)
                .Index(t => t.CreatedByGuid);
            
            // password_reset is tied to member only through CreatedByGuid. AccountGuid has neither
            // a constraint nor an index.
            CreateTable(
                "password_reset",
                c => new
                    {
                        PasswordResetGuid = c.Guid(nullable: false),
                        CreatedByGuid = c.Guid(nullable: false),
                        IsUsed = c.Boolean(nullable: false),
                        AccountGuid = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.PasswordResetGuid)
                .ForeignKey("member", t => t.CreatedByGuid)
                .Index(t => t.CreatedByGuid);
        }
        
        /// <summary>
        /// Down undoes Up in three passes: foreign keys, then indexes, then tables. A table cannot
        /// be dropped while another table's constraint still references it. Each of the six keys,
        /// ten indexes and sixteen tables created in Up is removed here.
        /// </summary>
        public override void Down()
        {
            // The member self-reference is dropped as well, since member itself is dropped below.
            DropForeignKey("password_reset", "CreatedByGuid", "member");
            DropForeignKey("member", "CreatedByGuid", "member");
            DropForeignKey("contact", "ContactTypeGuid", "contact_type");
            DropForeignKey("account", "ContactTypeGuid", "contact_type");
            DropForeignKey("account", "CreatedByGuid", "member");
            DropForeignKey("block_stack", "CurrentBlockGuid", "current_block");
            // DropIndex with a column array derives the same default index name that Up's Index
            // and CreateIndex calls produced, so these column lists must match Up exactly.
            DropIndex("password_reset", new[] { "CreatedByGuid" });
            DropIndex("member", new[] { "CreatedByGuid" });
            DropIndex("contact", new[] { "ContactTypeGuid" });
            DropIndex("account", new[] { "ContactTypeGuid" });
            DropIndex("account", new[] { "CreatedByGuid" });
            DropIndex("block", new[] { "CreatedByGuid" });
            DropIndex("block_stack", new[] { "ParentBlockGuid" });
            DropIndex("block_stack", new[] { "CurrentBlockGuid" });
            DropIndex("contact_type", new[] { "CreatedByGuid" });
            DropIndex("log", new[] { "CreatedByGuid" });
            // Tables are dropped in the exact reverse of their creation order in Up. Because every
            // constraint was removed above, no drop here is blocked by a reference from another
            // table.
            DropTable("password_reset");
            DropTable("member");
            DropTable("contact");
            DropTable("device");
            DropTable("account");
            DropTable("invite");
            DropTable("current_block");
            DropTable("attachment");
            DropTable("setting");
            DropTable("block");
            DropTable("block_type");
            DropTable("block_entry");
            DropTable("block_stack");
            DropTable("contact_type");
            DropTable("member_contact");
            DropTable("log");
        }
    }
}
