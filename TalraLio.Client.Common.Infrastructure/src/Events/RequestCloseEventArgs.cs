/*
 * Carries a dialog result with a close request; the result is set at construction and read-only
 * from outside.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class RequestCloseEventArgs : EventArgs
    {
        public RequestCloseEventArgs(bool dialogResult)
        {
            DialogResult = dialogResult;
        }

        public bool DialogResult { get; private set; }
    }
}
