/*
 * Checks what PolicyManager.Instance allows: CanAccessResourceAction for a resource and action
 * pair, and SatisfiesPolicy for a named policy. Every call passes a claim list built for the case,
 * followed by an empty list from Claims(). Each test differs from its counterpart in one claim
 * (the right, the "sub" claim or the role), so a refusal points at that claim.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;
using TalraLio.Core.Claims;
using TalraLio.Security.Identity.Configuration;
using TalraLio.Security.Identity.Policy;
using Xunit;

namespace TalraLio.Services.Tests
{
    /// <summary>
    /// The permission rules of 014: PolicyManager over the policy table PolicyBuilder builds.
    /// </summary>
    public class PolicyTests
    {
        /// <summary>
        /// Static, so one value is shared by every test in a run; it goes only into "sub" claims
        /// and the PasswordExpired claim, so only its presence matters, not its value.
        /// </summary>
        private static readonly string UserId = Guid.NewGuid().ToString();

        /// <summary>
        /// Copies the params array into a list; called with no arguments, it gives the empty second
        /// list used in every call here.
        /// </summary>
        private static IList<Claim> Claims(params Claim[] claims) => new List<Claim>(claims);

        [Fact]
        public void UserWithTheRightMaySplitATask_AndWithoutItMayNot()
        {
            var policies = PolicyManager.Instance;
            var split = new ResourceAction("Tasks", Actions.Split);

            var withRight = Claims(new Claim("sub", UserId), new Claim("right", TalraLioClaimValues.Rights.SplitTask));
            // This set still has a "right" claim, only with another value, so the refusal below
            // rests on the right's value and not on the claim type being present.
            var withoutRight = Claims(new Claim("sub", UserId), new Claim("right", TalraLioClaimValues.Rights.PreviewTasks));

            Assert.True(policies.CanAccessResourceAction(split, withRight, Claims()));
            Assert.False(policies.CanAccessResourceAction(split, withoutRight, Claims()));
        }

        [Fact]
        public void ResourceNamesMatchIgnoringCase()
        {
            var claims = Claims(new Claim("sub", UserId), new Claim("right", TalraLioClaimValues.Rights.SplitTask));

            // The resource is written in upper case and the action as a literal rather than the
            // Actions constant; the test expects the match to ignore case.
            Assert.True(PolicyManager.Instance.CanAccessResourceAction(new ResourceAction("TASKS", "split"), claims, Claims()));
        }

        [Fact]
        public void RightsWithoutAUserIdAreRefused()
        {
            // The same right as in the first test but with no "sub" claim, so the refusal shows
            // that the user id claim is needed as well as the right.
            var claims = Claims(new Claim("right", TalraLioClaimValues.Rights.SplitTask));

            Assert.False(PolicyManager.Instance.CanAccessResourceAction(new ResourceAction("Tasks", Actions.Split), claims, Claims()));
        }

        [Fact]
        public void PasswordChangeNeedsOnlyThePasswordExpiredClaim()
        {
            // The token a user with an expired password gets carries no "sub", only this claim.
            var expired = Claims(new Claim(TalraLioClaimTypes.Legacy.PasswordExpired, UserId));

            Assert.True(PolicyManager.Instance.SatisfiesPolicy(Policies.UpdatePasswordPolicy, expired, Claims()));
            // A user id alone fails this policy: it passes only on the PasswordExpired claim,
            // whose value here is the user id.
            Assert.False(PolicyManager.Instance.SatisfiesPolicy(Policies.UpdatePasswordPolicy, Claims(new Claim("sub", UserId)), Claims()));
        }

        [Fact]
        public void ServiceSplitStepsNeedTheServiceAccountRoleAndTheRight()
        {
            var commit = new ResourceAction("Tasks", Actions.CommitSplit);
            var right = new Claim("right", TalraLioClaimValues.Rights.SplitTask);

            Assert.True(PolicyManager.Instance.CanAccessResourceAction(commit,
                Claims(new Claim("sub", UserId), new Claim("role", "ServiceAccount"), right), Claims()));
            // This set has the same "sub" and right as the first call and lacks only the
            // ServiceAccount role, so that role decides the refusal.
            Assert.False(PolicyManager.Instance.CanAccessResourceAction(commit,
                Claims(new Claim("sub", UserId), right), Claims()));
        }

        [Fact]
        public void ActionsWithNoPolicyPassOnlyForServiceOperationNames()
        {
            // Only a user id and no rights, so any pass below cannot come from a right-based
            // policy.
            var claims = Claims(new Claim("sub", UserId));

            Assert.True(PolicyManager.Instance.CanAccessResourceAction(new ResourceAction("Tasks", "http://talralio.com/ITaskService/Get"), claims, Claims()));
            Assert.True(PolicyManager.Instance.CanAccessResourceAction(new ResourceAction("Tasks", "http://tempuri.org/IHubService/Ping"), claims, Claims()));
            // A plain word with no policy is refused, while the two operation names above pass
            // with the same claims.
            Assert.False(PolicyManager.Instance.CanAccessResourceAction(new ResourceAction("Tasks", "Explode"), claims, Claims()));
        }

        [Fact]
        public void IdentityServerPassesWithoutAUserId()
        {
            // This role is under the ClaimTypes.Role claim type, not the short "role" type used by
            // the other tests.
            var claims = Claims(new Claim(ClaimTypes.Role, "IdentityServer"));

            Assert.True(PolicyManager.Instance.SatisfiesPolicy(Policies.IdentityServerPolicy, claims, Claims()));
        }

        [Fact]
        public void AnyUserMayViewServiceSettingsButOnlyASystemAdminMayEditThem()
        {
            var user = Claims(new Claim("sub", UserId));
            var admin = Claims(new Claim("sub", UserId), new Claim("role", "SystemAdmin"));

            Assert.True(PolicyManager.Instance.CanAccessResourceAction(new ResourceAction("ServiceSettings", Actions.View), user, Claims()));
            // The same user who may view the settings is refused the Edit action; adding the
            // SystemAdmin role on the next line turns the refusal into a pass.
            Assert.False(PolicyManager.Instance.CanAccessResourceAction(new ResourceAction("ServiceSettings", Actions.Edit), user, Claims()));
            Assert.True(PolicyManager.Instance.CanAccessResourceAction(new ResourceAction("ServiceSettings", Actions.Edit), admin, Claims()));
        }

        [Fact]
        public void ResourceActionNeedsAResource()
        {
            // An empty resource name, not only null, is expected to throw ArgumentNullException
            // from the constructor.
            Assert.Throws<ArgumentNullException>(() => new ResourceAction("", Actions.View));
        }
    }
}
