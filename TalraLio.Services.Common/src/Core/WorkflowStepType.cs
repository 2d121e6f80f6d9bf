/*
 * Static identifiers for the standard workflows, plus fixed guid, colour and name triples for step
 * option types, with the guids taken from PelriRo.OptionTypes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TalraLio.Services.Common;

namespace TalraLio.Core
{
    public static class StandardWorkflows
    {
        public static readonly Guid Secretary = new Guid("5EC8DA25-D8B6-4812-B310-9354156E77FA");
        public static readonly Guid Department = new Guid("DE97408D-A2BB-4c30-825A-F6156B0A80CF");
        public static readonly Guid Company = new Guid("C09C37AE-869C-47f5-B11E-6C1B0D0DF004");
        
        /// <summary>
        /// Static fields are initialised in the order they are written, so this list must stay
        /// below the three guids it reads; placed above them, it would hold empty guids.
        /// </summary>
        public static readonly List<Guid> All = new List<Guid> { Secretary, Department, Company };
    }

    /// <summary>
    /// These are static colour/name combinations since I think that this colour stuff should be in the client and not sent over the wire.
    /// </summary>
    public class StepOptionTypes
    {
        public class Success
        {
            public static readonly Guid Guid = NetCommon.PelriRo.OptionTypes.Success;
            /// <summary>
            /// The hex literal is a uint above int.MaxValue, so the unchecked cast is needed to
            /// pass it as the packed ARGB int that FromArgb takes.
            /// </summary>
            public static readonly Color Colour = Color.FromArgb(unchecked((int)0xFF006400));
            public static readonly string Name = "Success";
        }

        public class Failure
        {
            public static readonly Guid Guid = NetCommon.PelriRo.OptionTypes.Failure;
            public static readonly Color Colour = Color.Red;
            public static readonly string Name = "Failure";
        }

        public class General
        {
            public static readonly Guid Guid = NetCommon.PelriRo.OptionTypes.General;
            public static readonly Color Colour = Color.FromArgb(unchecked((int)0xFF323232));
            public static readonly string Name = "General";    
        }
    }
}
