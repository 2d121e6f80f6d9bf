using System;
using TalraLio.Client.API.Comms;
using TalraLio.Core.Credentials;

namespace TalraLio.Client.API
{
    /// <summary>
    /// An implementation of <see cref="IClientCredentialsProvider"/> holding the credentials supplied to a <see cref="Session" />.
    /// </summary>
    public class SessionCredentialsProvider : IClientCredentialsProvider, ICredentialsProvider
    {
        private ICredentials _credentials;

        /// <inheritdoc/>
        public ICredentials GetCredentials()
        {
            return _credentials;
        }

        /// <inheritdoc/>
        public event EventHandler CredentialsChanged = (a, b) => { };

        /// <inheritdoc/>
        public void SetCredentials(ICredentials credentials)
        {
            // CredentialsChanged is raised only when credentials already existed. The first set is
            // silent, and setting null over a value still raises it.
            var current = _credentials;
            _credentials = credentials;
            if(current is not null)
                CredentialsChanged(this, new EventArgs());
        }
    }
}
