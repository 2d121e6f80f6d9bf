/*
 * An internal attribute, hidden from editor listings and code coverage, for marking types and most
 * kinds of member.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Rest.Client.TasksRefitInternalGenerated {
    [ExcludeFromCodeCoverage]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Struct)]
    internal sealed class PreserveAttribute : Attribute
    {
        /// <summary>
        /// By linker convention, true keeps every member of the marked type.
        /// </summary>
        public bool AllMembers;

        /// <summary>
        /// By linker convention, true keeps the member only if its declaring type is kept.
        /// </summary>
        public bool Conditional;
    }
}
