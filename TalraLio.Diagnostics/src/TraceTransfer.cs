/*
 * Marks an activity scope. Construction moves tracing to a new activity id and logs Start. Dispose
 * logs Stop and returns to PriorActivityGuid, so the type is meant for using blocks.
 */
using System;

namespace TalraLio.Diagnostics
{
    public class TraceTransfer : IDisposable
    {
        public Guid PriorActivityGuid { get; private set; }
        private string Message { get; set; }

        public TraceTransfer(string message, Guid priorActivityGuid)
        {
            PriorActivityGuid = priorActivityGuid;
            Message = message;

            DiagnosticsTrace.TraceTransfer(Message, Guid.NewGuid(), true);
        }

        public void Dispose()
        {
            DiagnosticsTrace.TraceTransfer(Message, PriorActivityGuid, false);
        }
    }
}
