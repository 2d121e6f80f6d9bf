/*
 * Carries a loaded page's address as a string; the constructor rejects null, so Uri is never null.
 */
using System;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI.WebBrowsing
{
    internal class LoadingStateChangedEventArgs : EventArgs
    {
        public LoadingStateChangedEventArgs(string uri)
        {
            Uri = uri ?? throw new ArgumentNullException(nameof(uri));
        }

        public string Uri { get; }
    }
}
