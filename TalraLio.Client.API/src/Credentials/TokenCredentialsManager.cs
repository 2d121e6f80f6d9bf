using System;

using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Serialization;
using TalraLio.Core;
using TalraLio.Core.Credentials;

namespace TalraLio.Client.API.Credentials
{
    /// <summary>
    /// Manages validation and user data updates for token based credentials.
    /// </summary>
    internal class TokenCredentialsManager : ICredentialsManager
    {
        private readonly ISerializer _serializer;
        private readonly IDateTimeWrapper _dateTimeWrapper;

        /// <summary>
        /// Initialises a new instance of the <see cref="TokenCredentialsManager"/> class. 
        /// </summary>
        /// <param name="serializer">Object's serializer.</param>
        /// <param name="dateTimeWrapper">Wrapper for DateTime for testability.</param>
        public TokenCredentialsManager(ISerializer serializer, IDateTimeWrapper dateTimeWrapper)
        {
            _serializer = serializer;
            _dateTimeWrapper = dateTimeWrapper;
        }

        /// <summary>
        /// Validates the access token stored in the user data against the credentials.
        /// If no access token is provided with the credentials then the credentials tokens
        /// will be updated to match the user data.
        /// </summary>
        /// <param name="credentials">Credentials to validate.</param>
        /// <param name="userData">User data to validate against.</param>
        /// <returns>
        /// True if valid, otherwise false.
        /// </returns>
        public bool Validate(ICredentials credentials, UserData userData)
        {
            // A non-token credential fails the cast and raises ArgumentException rather than
            // returning false.
            var tokenCredentials = credentials as ITokenCredentials;
            if (tokenCredentials == null)
            {
                throw new ArgumentException("credentials");
            }

            if (userData == null)
            {
                throw new ArgumentNullException("userData");
            }

            // Validate against user name.
            if (!tokenCredentials.UserName.Equals(userData.UserId, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            // No tokens are valid as may need to log in via tokens.
            if (userData.Tokens == null)
            {
                return true;
            }

            TokenContainer tokens = null;
            try
            {
                tokens = _serializer.Deserialize<TokenContainer>(userData.Tokens);
            }
            catch (Exception)
            {
                // Deserialization failures are treated as invalid.
                return false;
            }

            // Stored tokens that deserialize but are empty are invalid. ClearUserData writes
            // exactly this state, so cleared data fails validation.
            if (tokens.IsEmpty())
            {
                return false;
            }

            // Credentials tokens will be updated to match the data (if not provided with an access token).
            if (tokenCredentials.AccessToken == null && tokens.AccessToken != null)
            {
                tokenCredentials.TokenManager.Update(tokens);
            }

            return true;
        }

        /// <summary>
        /// Updates the user data to match the credentials.
        /// </summary>
        /// <param name="credentials">Credentials to use to update the user data.</param>
        /// <param name="userData">User data to update.</param>
        public void UpdateUserData(ICredentials credentials, UserData userData)
        {
            var tokenCredentials = credentials as ITokenCredentials;
            if (tokenCredentials == null)
            {
                throw new ArgumentException("credentials");
            }

            if (userData == null)
            {
                throw new ArgumentNullException("userData");
            }

            // Replaces the stored tokens with the manager's current tokens.
            userData.Tokens = _serializer.Serialize(tokenCredentials.TokenManager.Tokens);
        }

        /// <summary>
        /// Clears the token data from the user data.
        /// </summary>
        /// <param name="credentials">Credentials.</param>
        /// <param name="userData">User data to clear.</param>
        public void ClearUserData(ICredentials credentials, UserData userData)
        {
            var tokenCredentials = credentials as ITokenCredentials;
            if (tokenCredentials == null)
            {
                throw new ArgumentException("credentials");
            }

            if (userData == null)
            {
                throw new ArgumentNullException("userData");
            }

            // Stores an empty container rather than null. Validate then returns false for this
            // user instead of true.
            userData.Tokens = _serializer.Serialize(new TokenContainer());
        }
    }
}
