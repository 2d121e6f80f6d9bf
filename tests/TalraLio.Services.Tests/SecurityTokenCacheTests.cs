/*
 * Tests SecurityTokenCache against a Clock whose UtcNow the test sets, so expiry is checked by
 * moving time instead of waiting. IssuedToken wraps a minimal assertion element in a
 * GenericXmlSecurityToken that is valid from Issued to a given end. The tests check IsValidToken
 * with no token, at and past expiry, and after InvalidateToken, and they count TokenUpdated
 * events.
 */
using System;
using System.IdentityModel.Tokens;
using System.Xml;
using TalraLio.Security.Identity.Client;
using Xunit;

namespace TalraLio.Services.Tests
{
    /// <summary>
    /// 050's cache of the issued token: it answers while the token is unexpired and not invalidated.
    /// </summary>
    public class SecurityTokenCacheTests
    {
        /// <summary>
        /// Stands in for IDateTimeWrapper: UtcNow is settable, and Now and the conversions follow
        /// from it through the machine's local zone.
        /// </summary>
        private sealed class Clock : IDateTimeWrapper
        {
            public DateTime UtcNow { get; set; }
            public DateTime Now => UtcNow.ToLocalTime();
            public DateTime ToLocalTime(DateTime dateTime) => dateTime.ToLocalTime();
            public DateTime ToUniversalTime(DateTime dateTime) => dateTime.ToUniversalTime();
        }

        /// <summary>
        /// A fixed UTC instant; every time in the tests is an offset from it.
        /// </summary>
        private static readonly DateTime Issued = new DateTime(2026, 3, 1, 8, 0, 0, DateTimeKind.Utc);

        private static SecurityToken IssuedToken(DateTime validTo)
        {
            var document = new XmlDocument();
            document.LoadXml("<Assertion xmlns=\"urn:oasis:names:tc:SAML:2.0:assertion\" ID=\"_1\" />");
            // Only the effective and expiry times matter to the cache here; the proof token, key
            // references and authorization policies are left null.
            return new GenericXmlSecurityToken(document.DocumentElement, null, Issued, validTo, null, null, null);
        }

        [Fact]
        public void TokenIsServedUntilItExpires()
        {
            var clock = new Clock { UtcNow = Issued };
            var cache = new SecurityTokenCache(clock);
            Assert.False(cache.IsValidToken()); // nothing cached yet

            cache.Token = IssuedToken(Issued.AddHours(1));
            Assert.True(cache.IsValidToken());

            clock.UtcNow = Issued.AddHours(1); // expiring exactly now still counts
            Assert.True(cache.IsValidToken());

            clock.UtcNow = Issued.AddHours(1).AddSeconds(1);
            // One second past a one-hour expiry gives false, while the exact expiry above gives
            // true, so the boundary is inclusive.
            Assert.False(cache.IsValidToken());
        }

        [Fact]
        public void InvalidatedTokenStaysInvalidUntilANewOneIsStored()
        {
            var cache = new SecurityTokenCache(new Clock { UtcNow = Issued });
            var updates = 0;
            cache.TokenUpdated += (sender, args) => updates++;

            cache.Token = IssuedToken(Issued.AddHours(1));
            cache.InvalidateToken();

            Assert.False(cache.IsValidToken());
            Assert.NotNull(cache.Token); // the token is kept, only no longer served

            cache.Token = IssuedToken(Issued.AddHours(2));
            Assert.True(cache.IsValidToken());
            // Two stores give two updates; had InvalidateToken raised TokenUpdated, the count
            // would be three.
            Assert.Equal(2, updates);
        }
    }
}
