/*
 * Keeps the current credentials in memory and raises CredentialsChanged on every set, even when
 * null or the same value is set again.
 */
using TalraLio.Core.Credentials;
using System;

namespace TalraLio.Client.API.Comms
{
    public class CredentialsProvider : IClientCredentialsProvider
    {
        private ICredentials _credentials;

        public ICredentials GetCredentials()
        {
            return _credentials;
        }

        public void SetCredentials(ICredentials credentials)
        {
            _credentials = credentials;
            CredentialsChanged(this, new EventArgs());
        }

        /// <summary>
        /// Starts with a no-op handler, so SetCredentials can raise the event without a null check
        /// when nothing has subscribed.
        /// </summary>
        public event EventHandler CredentialsChanged = new EventHandler((s, e) => { });
    }
}
