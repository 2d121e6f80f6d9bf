/*
 * Flag values for task validation; Ok is zero, meaning no flag is set.
 */
namespace TalraLio.Client.API
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    [Flags]
    public enum TaskValidationState : int
    {
        Ok = 0x0000,
        WorkflowNotAvailable = 0x0001,
    }
}
