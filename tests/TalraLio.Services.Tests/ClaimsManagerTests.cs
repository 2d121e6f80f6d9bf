using System;
using System.Security;
using System.Security.Claims;
using System.Threading;
using TalraLio.NetCommon;
using TalraLio.Security.Identity;
using TalraLio.Security.Identity.ClaimsProviders;
using TalraLio.Security.Identity.Wrappers;
using Xunit;

namespace TalraLio.Services.Tests
{
    /// <summary>
    /// Reading the signed-in user from the current principal's claims, as 014's ClaimsManager does.
    /// </summary>
    public class ClaimsManagerTests
    {
        /// <summary>
        /// Runs read with the given identity as Thread.CurrentPrincipal. The finally block always
        /// puts the previous principal back, even when read throws, so one test's identity cannot
        /// leak into a later test on the same thread.
        /// </summary>
        private static T WithPrincipal<T>(ClaimsIdentity identity, Func<T> read)
        {
            var previous = Thread.CurrentPrincipal;
            Thread.CurrentPrincipal = new ClaimsPrincipal(identity);
            try
            {
                return read();
            }
            finally
            {
                Thread.CurrentPrincipal = previous;
            }
        }

        /// <summary>
        /// Each test creates the manager inside the read delegate, so it is built while the test
        /// principal is in place.
        /// </summary>
        private static ClaimsManager Manager() => new ClaimsManager(new ClaimsProvider(new ClaimsPrincipalWrapper()));

        [Fact]
        public void ReadsTheUserOfTheCurrentPrincipal()
        {
            var userId = Guid.NewGuid();
            var identity = new ClaimsIdentity(new[]
            {
                new Claim("sub", userId.ToString()),
                new Claim("tid", Guid.Empty.ToString()),
                new Claim("role", "Author"),
                new Claim("role", "WorkAdmin"),
            }, "jwt");

            var (id, company, authorAdmin, authorAssistant) = WithPrincipal(identity, () =>
            {
                var manager = Manager();
                return (manager.GetUserId(), manager.GetCompanyId(),
                        manager.HasRole(UserRole.Author | UserRole.WorkAdmin),
                        manager.HasRole(UserRole.Author | UserRole.Assistant));
            });

            Assert.Equal(userId, id);
            Assert.Null(company); // an empty tenant id means no company
            Assert.True(authorAdmin);
            Assert.False(authorAssistant); // every role asked for must be claimed
        }

        [Fact]
        public void AMissingOrMalformedUserIdIsASecurityError()
        {
            Assert.Throws<SecurityException>(() => WithPrincipal(new ClaimsIdentity(new Claim[0], "jwt"), () => Manager().GetUserId()));
            // An absent "sub" claim and a "sub" that does not parse as a Guid both throw; neither
            // yields a default id.
            Assert.Throws<SecurityException>(() => WithPrincipal(new ClaimsIdentity(new[] { new Claim("sub", "not-a-guid") }, "jwt"), () => Manager().GetUserId()));
        }

        [Fact]
        public void RightsMatchTheGuidIgnoringCase()
        {
            var right = Guid.NewGuid();
            // The claim holds the upper-case form while ContainsRight gets the Guid itself, so a
            // match cannot depend on letter case.
            var identity = new ClaimsIdentity(new[] { new Claim("right", right.ToString().ToUpperInvariant()) }, "jwt");

            Assert.True(WithPrincipal(identity, () => Manager().ContainsRight(right)));
            Assert.False(WithPrincipal(identity, () => Manager().ContainsRight(Guid.NewGuid())));
        }

        [Fact]
        public void ActorClaimsComeFromTheIdentityActor()
        {
            var identity = new ClaimsIdentity(new[] { new Claim("sub", Guid.NewGuid().ToString()) }, "jwt")
            {
                Actor = new ClaimsIdentity(new[] { new Claim("role", "ServiceAccount") }, "jwt")
            };

            Assert.True(WithPrincipal(identity, () => new ActorClaimsManager(new ActorClaimsProvider(new ClaimsPrincipalWrapper())).IsServiceAccount()));
            // The plain manager does not see the actor's ServiceAccount role; the outer identity
            // has no role claim.
            Assert.False(WithPrincipal(identity, () => Manager().IsServiceAccount()));
        }
    }
}
