using System;

using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Serialization;
using TalraLio.Core.Credentials;

namespace TalraLio.Client.API.Credentials
{
    /// <summary>
    /// Factory that builds <see cref="ICredentialsManager"/> implementations depending on the type of creds provided.
    /// </summary>
    internal class CredentialsManagerFactory : ICredentialsManagerFactory
    {
        private readonly ISerializer _serializer;
        private readonly IDateTimeWrapper _dateTimeWrapper;

        /// <summary>
        /// Initialises a new instance of the <see cref="CredentialsManagerFactory"/> class. 
        /// </summary>
        /// <param name="serializer">Object's serializer.</param>
        /// <param name="dateTimeWrapper">Wrapper for DateTime for testability.</param>
        public CredentialsManagerFactory(ISerializer serializer, IDateTimeWrapper dateTimeWrapper)
        {
            _serializer = serializer;
            _dateTimeWrapper = dateTimeWrapper;
        }

        /// <summary>
        /// Only token credentials are supported. Each call returns a new manager sharing the same
        /// serializer and clock.
        /// </summary>
        public ICredentialsManager Create(ICredentials credentials)
        {
            if (credentials is ITokenCredentials)
            {
                return new TokenCredentialsManager(_serializer, _dateTimeWrapper);
            }

            // Any other credential type, including null, lands here.
            throw new NotSupportedException();
        }
    }
}
