/*
 * Checks VersionCompatibilityChecker.CheckAsync against an environment service whose
 * VerifyVersionCompatibilityAsync answer each test scripts: a refusal, an acceptance, a faulted
 * task or a cancelled one. Every test builds its checker through CreateChecker from the three Fake
 * fields, and xUnit makes a new class instance per test, so the dialog calls read in one test are
 * that test's only. The assertions fix the result of the check, which notifications reach the
 * dialog service, and what the server is sent as channel and version.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Common.Constants;
using TalraLio.Client.API.Configuration;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Shell.Initialisation;
using Xunit;

namespace TalraLio.Shell.Tests
{
    public class VersionCompatibilityTests
    {
        private readonly Fake _environment = new Fake();
        private readonly Fake _dialogs = new Fake();
        private readonly Fake _logger = new Fake();

        /// <summary>
        /// The address provider answers the getter of ApiGatewayBaseAddress with a localhost URI;
        /// the refusal test relies on that host appearing in the error text.
        /// </summary>
        private VersionCompatibilityChecker CreateChecker()
        {
            var addresses = new Fake().On("get_ApiGatewayBaseAddress", _ => new Uri("http://localhost:5080/"));
            return new VersionCompatibilityChecker(
                _logger.As<ILogger>(),
                new ClientApplication(TalraLioApplication.Hub),
                _environment.As<IEnvironmentService>(),
                addresses.As<IServiceAddressProvider>(),
                _dialogs.As<INotificationWindowService>());
        }

        /// <summary>The server refuses this version: the check fails and the user is shown an error naming the server.</summary>
        [Fact]
        public async Task Refused_version_fails_the_check_and_shows_an_error()
        {
            _environment.On("VerifyVersionCompatibilityAsync", call =>
            {
                // The first argument must be the checker's own ReleaseChannel constant, so sending
                // another channel fails here.
                Assert.Equal(VersionCompatibilityChecker.ReleaseChannel, call.Arguments[0]);
                return Task.FromResult(false);
            });

            Assert.False(await CreateChecker().CheckAsync());

            // Exactly one call to the dialog service is expected, and its first argument is the
            // notification shown.
            var shown = Assert.Single(_dialogs.Calls);
            var notification = Assert.IsType<DetailedNotification>(shown.Arguments[0]);
            Assert.Equal(MessageType.Error, notification.MessageType);
            Assert.Contains("localhost", (string)notification.Content);
        }

        /// <summary>The version goes into the server's path as a plain major.minor.patch the server can parse.</summary>
        [Fact]
        public async Task Version_is_sent_as_a_semantic_version()
        {
            string sent = null;
            _environment.On("VerifyVersionCompatibilityAsync", call => { sent = (string)call.Arguments[1]; return Task.FromResult(true); });

            Assert.True(await CreateChecker().CheckAsync());
            // Digits only, e.g. "2.4.1" passes; a fourth part or a suffix such as "2.4.1-beta"
            // fails.
            Assert.Matches(@"^\d+\.\d+\.\d+$", sent);
        }

        /// <summary>An unreachable server (ApiException) does not block the start: the check passes, nothing is shown.</summary>
        [Fact]
        public async Task Failed_check_lets_the_program_start()
        {
            // Task.FromException gives an already faulted task, so the ApiException surfaces when
            // the checker awaits it, not when the call is made.
            _environment.On("VerifyVersionCompatibilityAsync", _ => Task.FromException<bool>(new ApiException("no server")));

            Assert.True(await CreateChecker().CheckAsync());
            Assert.Empty(_dialogs.Calls);
        }

        /// <summary>Cancellation is not swallowed: it reaches the caller.</summary>
        [Fact]
        public async Task Cancelled_check_is_not_taken_as_compatible()
        {
            // A token that is already cancelled makes FromCanceled return a cancelled task;
            // awaiting it throws TaskCanceledException, which ThrowsAnyAsync accepts as an
            // OperationCanceledException.
            _environment.On("VerifyVersionCompatibilityAsync", _ => Task.FromCanceled<bool>(new CancellationToken(true)));

            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => CreateChecker().CheckAsync());
        }
    }
}
