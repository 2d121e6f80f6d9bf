/*
 * Exposes the trace level as a WMI singleton. Its writable TraceLevel configuration property reads
 * and sets DiagnosticsTrace.TraceLevel, so management tools can change logging while the program
 * runs.
 */
using System.Diagnostics.CodeAnalysis;
using System.Management.Instrumentation;

namespace TalraLio.Diagnostics
{
    [ExcludeFromCodeCoverage]
    [ManagementEntity(Singleton = true)]
    public class DiagnosticsConfiguration
    {
        [ManagementBind]
        public DiagnosticsConfiguration()
        {
        }

        [ManagementConfiguration]
        public string TraceLevel
        {
            get { return DiagnosticsTrace.TraceLevel; }
            set { DiagnosticsTrace.TraceLevel = value; }
        }
    }
}
