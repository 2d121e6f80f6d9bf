/*
 * A telemetry trace message with its severity level, taken from the client API enum, and optional
 * string properties.
 */
using System.Collections.Generic;
using API = TalraLio.Client.API.Telemetry;

namespace TalraLio.Module.Tasks.Models.Telemetry
{
    public class Trace
    {
        public string Message { get; set; }

        public API.SeverityLevel SeverityLevel { get; set; }

        public IDictionary<string, string> Properties { get; set; }
    }
}
