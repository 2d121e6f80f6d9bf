/*
 * Carries a user name and password as a WCF security token that has no keys and is valid from the
 * moment it is built until one day short of DateTime.MaxValue.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IdentityModel.Tokens;
using TalraLio.Services.Common.ServiceModel.Security;

namespace TalraLio.Services.Common.IdentityModel.Tokens
{
    public class ADUserNameToken : SecurityToken
    {
        /// <summary>
        /// Comes from the caller or, through the two-argument constructor, from a new
        /// SecurityUniqueId; it is not checked for null.
        /// </summary>
        public override string Id { get; }

        public string UserName { get; }

        public string Password { get; }

        /// <summary>
        /// Each read builds a new empty collection, so the token never offers a key for signing or
        /// encryption.
        /// </summary>
        public override ReadOnlyCollection<SecurityKey> SecurityKeys => new ReadOnlyCollection<SecurityKey>(new List<SecurityKey>());

        public override DateTime ValidFrom { get; }

        /// <summary>
        /// One day of ticks below DateTime.MaxValue in UTC, so adding up to a day to it stays in
        /// range instead of throwing.
        /// </summary>
        public override DateTime ValidTo => new DateTime(DateTime.MaxValue.Ticks - TimeSpan.TicksPerDay, DateTimeKind.Utc);

        public ADUserNameToken(string userName, string password)
            : this(userName, password, SecurityUniqueId.Create().Value)
        {
        }

        /// <summary>
        /// Null input throws ArgumentNullException and an empty string throws ArgumentException;
        /// the password is checked only after the user name is stored, but a throw discards the
        /// object either way.
        /// </summary>
        public ADUserNameToken(string userName, string password, string id)
        {
            UserName = userName ?? throw new ArgumentNullException("userName");

            if (string.IsNullOrEmpty(userName))
            {
                throw new ArgumentException("userNamecannot be empty");
            }

            Password = password ?? throw new ArgumentNullException("password");

            if (string.IsNullOrEmpty(password))
            {
                throw new ArgumentException("password cannot be empty");
            }

            Id = id;
            // Taken in UTC at construction, so each token's lifetime starts when it is built.
            ValidFrom = DateTime.UtcNow;
        }
    }
}
