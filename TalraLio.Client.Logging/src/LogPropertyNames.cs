/*
 * Holds the property names attached to log events; SerilogLogExtensions uses BhEventId for event
 * ids. The class is marked for exclusion from code coverage.
 */
namespace TalraLio.Client.Logging
{
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    internal static class LogPropertyNames
    {
        public const string ActivityId = "ActivityId";
        public const string BhEventId = "BhEventId";
        public const string BhEventSource = "BhEventSource";
        public const string SourceId = "SourceId";
        /// <summary>
        /// The constant's name lacks the "Assembly" prefix its value carries, so match logged
        /// properties by the value.
        /// </summary>
        public const string InformationalVersion = "AssemblyInformationalVersion";
        public const string AssemblyVersion = "AssemblyVersion";
        public const string AssemblyBuildVersion = "AssemblyBuildVersion";
    }
}
