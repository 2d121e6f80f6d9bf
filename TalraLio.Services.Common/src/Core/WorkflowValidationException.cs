/*
 * Exception that pairs a message with a WorkflowValidationResult so catch blocks can read the
 * outcome through Result.
 */
using System;

namespace TalraLio.Core
{
    public class WorkflowValidationException : ApplicationException
    {
        public WorkflowValidationException(WorkflowValidationResult result, string message) : base(message)
        {
            Result = result;
        }

        public WorkflowValidationResult Result { get; private set; }
    }
}
