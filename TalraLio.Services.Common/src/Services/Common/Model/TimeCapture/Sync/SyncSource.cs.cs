/*
 * Fixed Guid identifiers for the sync feeds, one for each kind of synced record: task audits,
 * tasks, users, permissions, departments, user departments, offices, shift hours, shifts and
 * activity classes.
 */
using System;

namespace TalraLio.Services.Common.Model.TimeCapture.Sync
{
    /// <summary>
    /// Model for sync feeds
    /// </summary>
    public static class SyncSource
    {
        /// <summary>
        /// A Guid cannot be const, so each field is static readonly and is parsed from its braced
        /// string once, when the class is first used. Changing a value gives that feed a different
        /// identity.
        /// </summary>
        public static readonly Guid TaskAudits = new Guid(@"{D4FAE258-0A76-4487-B30F-55991518A45B}");
        public static readonly Guid Tasks = new Guid(@"{D1F5810F-639B-4215-B0A0-77AEA9F04FCB}");
        public static readonly Guid Users = new Guid(@"{05FC12F1-5CC7-42B7-BB6A-3583A093ADFD}");
        public static readonly Guid Permissions = new Guid(@"{B28AF071-9673-4F27-8404-C79FA375BA84}");
        public static readonly Guid Departments = new Guid(@"{B216910A-34DF-4F5E-BD13-38A2FDB96760}");
        public static readonly Guid UserDepartments = new Guid(@"{0A7F8644-978D-42F7-8DE4-8E32D97EE181}");
        public static readonly Guid Offices = new Guid(@"{B586EFD7-F237-4E97-A0A8-0189BDA85F1D}");
        public static readonly Guid ShiftHours = new Guid(@"{D30494DB-A174-4C5E-B205-E5EB23F459C8}");
        public static readonly Guid Shifts = new Guid(@"{0E690DD6-8ACF-4F75-BE3A-CC855FF70774}");
        public static readonly Guid ActivityClasses = new Guid(@"{0B22C3EA-360E-485E-B1BA-C66E7C351189}");
    }
}
