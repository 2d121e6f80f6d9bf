/*
 * Supplies WCF with a credentials token built from a username and password that are captured at
 * construction. Each GetTokenCore call builds a new ADUserNameToken from the same stored values.
 */
using System;
using TalraLio.Services.Common.IdentityModel.Tokens;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Services.Common.IdentityModel.Selectors
{
    [ExcludeFromCodeCoverage]
    internal class ADUserNameSecurityTokenProvider : SecurityTokenProvider
    {
        private readonly string _username;

        private readonly string _password;

        public ADUserNameSecurityTokenProvider(string username, string password)
        {
            _username = username;
            _password = password;
        }

        protected override SecurityToken GetTokenCore(TimeSpan timeout)
        {
            return new ADUserNameToken(_username, _password);
        }
    }
}
