/*
 * Defines the schema step of an Entity Framework 6 code-based migration. Up creates nine tables
 * and Down drops the same nine in exactly the reverse order. Each table is keyed by one
 * non-nullable Guid column. No foreign keys or indexes are declared here, so columns such as
 * CourseUid or LessonUid that hold other tables' keys are plain Guid columns at the database
 * level. The class is partial: its metadata part supplies the Id and stored target model that EF
 * uses to order and record this migration.
 */
namespace TalraLio.Client.API.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;

    public partial class InitialCreate : DbMigration
    {
        /// <summary>
        /// Runs when the migration is applied. No table here declares a constraint on another, so
        /// the order of these CreateTable calls carries no dependency, though Down mirrors it.
        /// </summary>
        public override void Up()
        {
            // AddressCodeId and AddressCountryId are non-nullable Guids, so every Attendances row
            // must carry both even when all the free-text address columns are null. Attended is a
            // required string of up to 512 characters, not a boolean.
            CreateTable(
                "Attendances",
                c => new
                    {
                        AttendanceUid = c.Guid(nullable: false),
                        AttendanceId = c.String(nullable: false, maxLength: 50),
                        Notes = c.String(maxLength: 512),
                        AttendeeType = c.String(nullable: false, maxLength: 50),
                        AttendeeUid = c.Guid(nullable: false),
                        Attended = c.String(nullable: false, maxLength: 512),
                        CreatedAt = c.DateTime(nullable: false),
                        UpdatedAt = c.DateTime(nullable: false),
                        DeletedAt = c.DateTime(),
                        Address1 = c.String(maxLength: 512),
                        Address2 = c.String(maxLength: 512),
                        AddressCity = c.String(maxLength: 512),
                        AddressCodeId = c.Guid(nullable: false),
                        AddressCountryId = c.Guid(nullable: false),
                        AddressCounty = c.String(maxLength: 512),
                        AddressLatitude = c.String(maxLength: 512),
                        AddressLongitude = c.String(maxLength: 512),
                        AddressPostcode = c.String(maxLength: 512),
                    })
                .PrimaryKey(t => t.AttendanceUid);

            // Logins and Sent are non-nullable ints, so every insert must give them a value.
            // FirstLogin and LastLogin are nullable, so a row can exist with neither set.
            CreateTable(
                "Attendees",
                c => new
                    {
                        AttendeeUid = c.Guid(nullable: false),
                        AttendeeId = c.String(nullable: false, maxLength: 50),
                        Name = c.String(nullable: false, maxLength: 512),
                        Type = c.String(nullable: false, maxLength: 50),
                        Email = c.String(maxLength: 512),
                        CreatedAt = c.DateTime(nullable: false),
                        UpdatedAt = c.DateTime(nullable: false),
                        DeletedAt = c.DateTime(),
                        Logins = c.Int(nullable: false),
                        Sent = c.Int(nullable: false),
                        FirstLogin = c.DateTime(),
                        LastLogin = c.DateTime(),
                    })
                .PrimaryKey(t => t.AttendeeUid);

            // Classes is the widest table. CourseUid, CreatorUid, OwnerUid, SiteUid and
            // ClassTypeUid are required, while LocationUid, TeacherUid, TermUid, RoomUid and
            // ParentClassUid may be null. DateRangeStart is required but DateRangeEnd is optional.
            // Version is an ordinary non-nullable long column that the database does not update by
            // itself.
            CreateTable(
                "Classes",
                c => new
                    {
                        ClassUid = c.Guid(nullable: false),
                        Name = c.String(maxLength: 512),
                        CourseUid = c.Guid(nullable: false),
                        ClassId = c.String(maxLength: 50),
                        LocationUid = c.Guid(),
                        DateRangeStart = c.DateTime(nullable: false),
                        DateRangeEnd = c.DateTime(),
                        CreatorUid = c.Guid(nullable: false),
                        OwnerUid = c.Guid(nullable: false),
                        SiteUid = c.Guid(nullable: false),
                        ClassTypeUid = c.Guid(nullable: false),
                        TeacherUid = c.Guid(),
                        DeletedAt = c.DateTime(),
                        NumberOfClasses = c.Int(nullable: false),
                        ClassOption = c.Int(nullable: false),
                        TermUid = c.Guid(),
                        ActivityPeriod = c.String(maxLength: 50),
                        RoomUid = c.Guid(),
                        CompletedAt = c.DateTime(),
                        Notes = c.String(maxLength: 512),
                        Capacity = c.Int(nullable: false),
                        Availability = c.Int(nullable: false),
                        Priority = c.Int(nullable: false),
                        ParentClassUid = c.Guid(),
                        Online = c.Boolean(nullable: false),
                        CreatedAt = c.DateTime(nullable: false),
                        CrossSite = c.Boolean(nullable: false),
                        OccurrenceSeq = c.Int(nullable: false),
                        PeriodSeq = c.Int(nullable: false),
                        RepeatingSeq = c.Int(),
                        Version = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.ClassUid);

            // Name here allows 1024 characters, twice the 512 used for Name in Courses and
            // Classes, and may be null although CategoryGroupId is required.
            CreateTable(
                "CategoryGroups",
                c => new
                    {
                        CategoryGroupUid = c.Guid(nullable: false),
                        CategoryGroupId = c.String(nullable: false, maxLength: 50),
                        Name = c.String(maxLength: 1024),
                    })
                .PrimaryKey(t => t.CategoryGroupUid);

            // Active is a smallint column, while Programme is a boolean. Code reading Active must
            // therefore map a short, not a bool.
            CreateTable(
                "Courses",
                c => new
                    {
                        CourseUid = c.Guid(nullable: false),
                        CategoryGroupUid = c.Guid(nullable: false),
                        Position = c.Int(nullable: false),
                        Name = c.String(maxLength: 512),
                        Active = c.Short(nullable: false),
                        Programme = c.Boolean(nullable: false),
                        ImageUid = c.Guid(),
                    })
                .PrimaryKey(t => t.CourseUid);

            // Sessions carries OccurrenceSeq, PeriodSeq, CrossSite and Capacity, the same names
            // and types as columns in Classes. SessionSeriesUid and ClassInfoUid are both
            // required.
            CreateTable(
                "Sessions",
                c => new
                    {
                        SessionUid = c.Guid(nullable: false),
                        SessionSeriesUid = c.Guid(nullable: false),
                        OccurrenceSeq = c.Int(nullable: false),
                        PeriodSeq = c.Int(nullable: false),
                        ClassInfoUid = c.Guid(nullable: false),
                        CrossSite = c.Boolean(nullable: false),
                        PublicSession = c.Boolean(nullable: false),
                        Capacity = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.SessionUid);

            // Topic is declared with no maxLength, so on SQL Server EF6 makes it nvarchar(max),
            // unlike the 1024-limited Notes. SessionUid is nullable, so a lesson may have no
            // session while ClassUid is always required.
            CreateTable(
                "Lessons",
                c => new
                    {
                        LessonUid = c.Guid(nullable: false),
                        ClassUid = c.Guid(nullable: false),
                        SessionUid = c.Guid(),
                        Topic = c.String(),
                        Duration = c.Int(nullable: false),
                        TotalLength = c.Int(nullable: false),
                        Notes = c.String(maxLength: 1024),
                        Online = c.Boolean(nullable: false),
                        Status = c.String(maxLength: 50),
                    })
                .PrimaryKey(t => t.LessonUid);

            // Enrolments holds only a student Guid and an int Position besides its key. Nothing
            // here ties a row to a class or course.
            CreateTable(
                "Enrolments",
                c => new
                    {
                        EnrolmentUid = c.Guid(nullable: false),
                        StudentUid = c.Guid(nullable: false),
                        Position = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.EnrolmentUid);

            // Text has no length limit, so on SQL Server each note is an nvarchar(max) linked to
            // its lesson only through the required LessonUid column.
            CreateTable(
                "LessonNotes",
                c => new
                    {
                        LessonNoteUid = c.Guid(nullable: false),
                        LessonUid = c.Guid(nullable: false),
                        Text = c.String(),
                    })
                .PrimaryKey(t => t.LessonNoteUid);
        }
        
        /// <summary>
        /// Rolling back removes all nine tables along with any rows they hold, so data written
        /// after Up is lost.
        /// </summary>
        public override void Down()
        {
            // Dropping starts with LessonNotes, the last table Up creates, and walks backward
            // through the creation order.
            DropTable("LessonNotes");
            DropTable("Enrolments");
            DropTable("Lessons");
            DropTable("Sessions");
            DropTable("Courses");
            DropTable("CategoryGroups");
            DropTable("Classes");
            DropTable("Attendees");
            // Attendances was created first, so it is dropped last, which completes the exact
            // reversal of Up.
            DropTable("Attendances");
        }
    }
}
