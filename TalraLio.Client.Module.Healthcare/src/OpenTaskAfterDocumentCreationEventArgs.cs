/*
 * Event data for OpenTaskAfterDocumentCreation: the transcript as Notes, the document text, and
 * decoded audio bytes, which are null when no audio is sent.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Talralio.Client.Module.Healthcare
{
    [ExcludeFromCodeCoverage]
    public class OpenTaskAfterDocumentCreationEventArgs : EventArgs
           {
               public string Notes { get; set; }
               public string Document { get; set; }
               public byte[] AudioFile { get; set; }
           }
}
