/*
 * Carries the error text that ShowError passes to the view; the constructor rejects a null
 * message.
 */
using System;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI
{
    internal class ShowErrorEventArgs : EventArgs
    {
        public ShowErrorEventArgs(string message)
        {
            Message = message ?? throw new ArgumentNullException(nameof(message));
        }

        public string Message { get; }
    }
}
