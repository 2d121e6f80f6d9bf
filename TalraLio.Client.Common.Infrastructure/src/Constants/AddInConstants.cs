/*
 * Fixed identifiers for the add-ins treated as profiling add-ins, plus a membership test over
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalraLio.Client.Common.Infrastructure.Constants
{
    public class AddInConstants
    {
        #region Nested type - Profiling
        public class Profiling
        {
            public static readonly Guid TalraLioAddInId = new Guid("{1E4E5CEF-3D9D-4EC0-90E2-6CF230FA8957}");
            public static readonly Guid iManageAddInId = new Guid("{50768A1A-E996-473C-A5BF-21BC9BE6FA3B}");
            public static readonly Guid MattersphereAddInId = new Guid("{B01EAA60-EC2F-48C2-918B-4DF7F931755A}");

            /// <summary>
            /// Builds a new three-item list on every call and returns true only when the id equals
            /// one of the three fields. Any other id gives false.
            /// </summary>
            public static bool IsProfilingAddIn(Guid addInId)
            {
                var profileAddInIds = new List<Guid>
                {
                    TalraLioAddInId,
                    iManageAddInId,
                    MattersphereAddInId
                };

                return profileAddInIds.Contains(addInId);
            }
        }
        #endregion
    }
}
