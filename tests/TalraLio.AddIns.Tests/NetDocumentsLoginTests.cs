/*
 * Checks that the NetDocuments Authenticator, a type that is not public, skips the login when its
 * authorization context already reports IsAuthenticated. The Authenticator is built and called
 * through reflection, with the context and the add-in name. LogIn must neither throw nor call
 * Login.
 */
using System;
using System.Reflection;
using NetDocuments.Client.COM.Interfaces;
using TalraLio.Client.AddIns.Attachments.NetDocuments;
using Xunit;

namespace TalraLio.AddIns.Tests
{
    /// <summary>
    /// The NetDocuments add-in's log-in (039 Authenticator, internal) over an ndOffice authorization context that
    /// is already signed in: no new login runs, so no login result is reported.
    /// </summary>
    public class NetDocumentsLoginTests
    {
        [Fact]
        public void A_context_already_signed_in_logs_in_without_a_new_login()
        {
            var context = new SignedInContext();
            var authenticatorType = typeof(NetDocumentsAddIn).Assembly.GetType("TalraLio.Client.AddIns.Attachments.NetDocuments.Authenticator");
            // Instance together with NonPublic finds the non-public constructor that takes the
            // context and the add-in name.
            var authenticator = Activator.CreateInstance(authenticatorType, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { context, "NetDocuments Plugin" }, null);

            // Invoke wraps any failure in a TargetInvocationException. Record.Exception catches
            // that as well, so any throw fails the Null check.
            var error = Record.Exception(() => authenticatorType.GetMethod("LogIn", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(authenticator, new object[] { "client", "secret" }));

            Assert.Null(error);
            Assert.False(context.LoginCalled);
        }

        public sealed class SignedInContext : IAuthorizationContext
        {
            public bool IsAuthenticated => true;

            public bool LoginCalled { get; private set; }

            public void Login(string title, string clientId, string clientSecret, object expectedUser, bool interactive)
            {
                LoginCalled = true;
            }

            /// <summary>
            /// Never raised, which matches a context that runs no login.
            /// </summary>
            public event Action<object, ILoginEventArg> LoginResultEvent;
        }
    }
}
