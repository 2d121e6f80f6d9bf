/*
 * One dependency call record for telemetry: what was called, when it started, how long it took,
 * its result code and whether it succeeded. Properties and Metrics are null until set.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Module.Tasks.Models.Telemetry
{
    public class Dependency
    {
        public string DependencyTypeName { get; set; }

        public string Target { get; set; }

        public string DependencyName { get; set; }

        public string Data { get; set; }

        public DateTimeOffset StartTime { get; set; }

        public double Duration { get; set; }

        public string ResultCode { get; set; }

        public bool Success { get; set; }

        public IDictionary<string, string> Properties { get; set; }

        public IDictionary<string, double> Metrics { get; set; }
    }
}
