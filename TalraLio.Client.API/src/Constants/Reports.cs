/*
 * Groups fixed report identifiers and enums as static members of nested classes, so callers reach
 * them as Reports.GraphViews.TotalCountId or Reports.GraphType.StackedBarGraph without creating
 * instances. The GUID fields are read-only and are set once by each nested class's static
 * initialization.
 */
using System;

namespace TalraLio.Client.API.Constants
{
    public class Reports
    {
        public class GraphViews
        {
            /// <summary>
            /// Members take the implicit values 0, 1 and 2 in declared order, so Number is the
            /// default value of this enum.
            /// </summary>
            public enum ContentType
            {
                Number,
                Duration,
                Percentage
            }

            public static readonly Guid AllFoldersId = new Guid("{630B19B7-388D-4867-8E73-BC3236BC6E1F}");
            public static readonly Guid TotalCountId = new Guid("{3D2D288D-EC82-4F25-8AB3-620E023EFD57}");
            public static readonly Guid TotalEffortId = new Guid("{D099BBD0-EFE3-4726-853B-E402BF4382A6}");
            public static readonly Guid TotalCostId = new Guid("{0341DF9A-8DF4-4946-B660-06F3054E4030}");
        }

        /// <summary>
        /// StackedBarGraph is pinned to 1, so the default value 0 matches no named member.
        /// </summary>
        public enum GraphType
        {
            StackedBarGraph = 1
        }

        /// <summary>
        /// Implicitly numbered 0 to 2, with Department as the default value.
        /// </summary>
        public enum GraphItemType
        {
            Department,
            Priority,
            Grid
        }

        public class KeysIDs
        {
            public static readonly Guid Sla = new Guid("{B3D5AD1C-EF95-4ADE-BFA2-4C2C88CCE566}");
            public static readonly Guid Sent = new Guid("{70DC51D2-9DFE-4542-9E8E-690089E5E270}");
            public static readonly Guid Complete = new Guid("{A8BC9B01-A6F1-4649-9B4A-D62971A6C956}");
            public static readonly Guid InProgress = new Guid("{803CBEE4-9494-4ACC-A844-7B1107E9F532}");
            public static readonly Guid Pending = new Guid("{84E4BD88-7F85-4CB0-9688-F381772ED43D}");

        }

        public class Identifiers
        {
            public static readonly Guid BacklogSummary = new Guid("{75BC6E17-662A-4289-BF6D-2D73402E34B1}");
            public static readonly Guid ThroughputSummary = new Guid("{24EE6997-06B2-479D-A351-23ED40F131DD}");
            public static readonly Guid SLAByPriority = new Guid("{D55BBF0C-7427-4CB1-967B-D2AB393D6559}");
            public static readonly Guid TaskSubmittedSummary = new Guid("{27890D05-E7E3-4620-A537-2040219FFDF1}");
        }
    }
}
