/*
 * Tests the client proxies. Proxy builds a Castle interface proxy with no target, so the
 * interceptors do all of the work: outer ones (offline, error handling) come first and a channel
 * interceptor comes last to make the call. Channels fakes the channel factory and records every
 * channel it creates. The one ServiceFactory test instead goes through a real BasicHttpBinding
 * ChannelFactory to an address where nothing answers.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using Castle.DynamicProxy;
using TalraLio.Core.Credentials;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.ServiceModel;
using TalraLio.Services.Factory;
using TalraLio.Services.Factory.Interceptors;
using TalraLio.Services.Factory.Interfaces;
using Xunit;

namespace TalraLio.Services.Tests
{
    /// <summary>
    /// ChannelFactory&lt;TService&gt; needs a service contract, so the interface carries these
    /// attributes even though most tests never open a WCF channel.
    /// </summary>
    [ServiceContract]
    public interface IEchoService
    {
        [OperationContract]
        string Echo(string text);
    }

    /// <summary>
    /// 063's WCF proxies: the factory's interceptor chain, the channel lifetime interceptors and the
    /// offline interceptor.
    /// </summary>
    public class ServiceFactoryTests
    {
        private sealed class EchoChannel : IEchoService
        {
            /// <summary>
            /// Set from Channels.Reply when the channel is created, so a later change to
            /// Channels.Reply reaches only channels created after it.
            /// </summary>
            public Func<string, string> Reply = text => text;
            public string Echo(string text) => Reply(text);
        }

        private sealed class Channels : IChannelFactoryWrapper<IEchoService>
        {
            public readonly List<EchoChannel> Created = new List<EchoChannel>();
            /// <summary>
            /// The reply handed to each new channel; a test may swap it between calls, and only
            /// per-call channels pick up the change.
            /// </summary>
            public Func<string, string> Reply = text => text;

            public IEchoService CreateChannel()
            {
                var channel = new EchoChannel { Reply = Reply };
                Created.Add(channel);
                return channel;
            }
        }

        private static readonly ProxyGenerator Generator = new ProxyGenerator();

        /// <summary>
        /// IDisposable is added as an extra interface so a test can cast the proxy and dispose it;
        /// Castle calls the interceptors in array order, each passing the call on with Proceed.
        /// </summary>
        private static IEchoService Proxy(params IInterceptor[] interceptors) =>
            (IEchoService)Generator.CreateInterfaceProxyWithoutTarget(typeof(IEchoService), new[] { typeof(IDisposable) }, interceptors);

        /// <summary>
        /// Minimal settings: no authentication, no certificate checks, empty behaviours and
        /// channel-factory caching on, so the factory needs nothing from a configuration file.
        /// </summary>
        private sealed class Settings : ISettingsProvider
        {
            public Uri GetServiceHostAddress(Type serviceType) => new Uri("http://localhost:1/");
            public Uri StsAddress { get; set; }
            public AuthenticationType AuthenticationType => AuthenticationType.None;
            public bool CheckCertificate => false;
            public bool UseChainTrust => false;
            public bool RequiresClientCertificate => false;
            public int ConnectionBufferSize => 0;
            public DnsEndpointIdentity GetDnsEndpointIdentity(Type serviceType) => null;
            public EndpointIdentity GetEndpointIdentity(Type serviceType) => null;
            public IEnumerable<IEndpointBehavior> GetEndpointBehaviours(Type serviceType) => new IEndpointBehavior[0];
            public ClientCredentials GetClientCredentials(Type serviceType) => null;
            public void ConfigureClientCredentials(ClientCredentials credentials, Type serviceType) { }
            public ServiceSettings GetServiceSettings(Type serviceType) => new ServiceSettings();
            public bool UseBearerTokens { get; set; }
            public bool CacheChannelFactory(Type serviceType) => true;
        }

        private sealed class UnreachableServer : IChannelFactoryProvider
        {
            /// <summary>
            /// A plain BasicHttpBinding to a local port where the test expects nothing to listen,
            /// so a call fails with EndpointNotFoundException.
            /// </summary>
            public IChannelFactory<TService> GetChannelFactory<TService>(ISettingsProvider settingsProvider, ICredentialsProvider credentialsProvider, bool useIdentityConfiguration) where TService : class
                => new ChannelFactory<TService>(new BasicHttpBinding(), new EndpointAddress("http://localhost:1/echo"));

            public IChannelFactory<TService> GetChannelFactory<TService, TCallback>(ISettingsProvider settingsProvider, ICredentialsProvider credentialsProvider, bool useIdentityConfiguration) where TService : class where TCallback : class
                => throw new NotSupportedException();

            public void ClearCache() { }
        }

        [Fact]
        public void CallToAnUnreachableServerReportsOffline()
        {
            // The credentials provider is null; with AuthenticationType.None this test does not
            // need one.
            var factory = new ServiceFactory<IEchoService>(new Settings(), null, new UnreachableServer());
            Exception reported = null;
            factory.AddOfflineInterceptor(e => reported = e);

            var proxy = factory.Create();

            Assert.Throws<EndpointNotFoundException>(() => proxy.Echo("hello"));
            // The same exception type both reaches the caller and is handed to the offline
            // callback.
            Assert.IsType<EndpointNotFoundException>(reported);
        }

        [Fact]
        public void KeepAliveProxyReusesOneChannelUntilDisposed()
        {
            var channels = new Channels();
            var proxy = Proxy(new ProxyKeepAliveInterceptor<IEchoService>(channels));

            Assert.Equal("a", proxy.Echo("a"));
            Assert.Equal("b", proxy.Echo("b"));
            // Two calls but only one created channel: the keep-alive interceptor reuses its
            // channel.
            Assert.Single(channels.Created);

            ((IDisposable)proxy).Dispose();
            // After Dispose the proxy refuses further calls instead of opening a new channel.
            Assert.Throws<ObjectDisposedException>(() => proxy.Echo("c"));
        }

        [Fact]
        public void TearDownProxyOpensAChannelPerCall()
        {
            var channels = new Channels();
            var proxy = Proxy(new ProxyTearDownInterceptor<IEchoService>(channels));

            proxy.Echo("a");
            proxy.Echo("b");

            // Unlike keep-alive, each of the two calls gets its own channel.
            Assert.Equal(2, channels.Created.Count);
        }

        [Fact]
        public void ServiceFaultsReachTheCallerUnwrapped()
        {
            // Every channel replies with a typed fault carrying error code 42.
            var channels = new Channels { Reply = text => throw new FaultException<ServiceFault>(new ServiceFault(42)) };
            var proxy = Proxy(new ProxyKeepAliveInterceptor<IEchoService>(channels));

            var fault = Assert.Throws<FaultException<ServiceFault>>(() => proxy.Echo("a"));
            // The caller gets the same FaultException<ServiceFault> type with its Detail intact,
            // so it can read the error code.
            Assert.Equal(42, fault.Detail.ErrorCode);
        }

        [Fact]
        public void OnlyTheServiceOffFaultCountsAsOffline()
        {
            var offline = 0;
            var channels = new Channels();
            // The offline interceptor sits outside the tear-down one and so sees every exception
            // from the channel.
            var proxy = Proxy(new ProxyOfflineInterceptor(e => offline++), new ProxyTearDownInterceptor<IEchoService>(channels));

            // Tear-down makes a new channel per call, so this new reply takes effect on the next
            // call.
            channels.Reply = text => throw new FaultException<ServiceFault>(new ServiceFault(ServiceFaultCode.ServiceOff));
            Assert.Throws<FaultException<ServiceFault>>(() => proxy.Echo("a"));
            Assert.Equal(1, offline);

            channels.Reply = text => throw new FaultException<ServiceFault>(new ServiceFault((int)TalraLio.Core.ErrorCode.TaskLocked));
            Assert.Throws<FaultException<ServiceFault>>(() => proxy.Echo("a"));
            // A TaskLocked fault is still thrown to the caller but leaves the count at 1: only
            // ServiceOff counts as offline.
            Assert.Equal(1, offline);
        }

        [Fact]
        public void ErrorHandlerSeesEveryFailedCall()
        {
            var handled = new List<Exception>();
            var channels = new Channels { Reply = text => throw new InvalidOperationException("down") };
            var proxy = Proxy(new ServiceErrorInterceptor(new Handler(handled)), new ProxyTearDownInterceptor<IEchoService>(channels));

            Assert.Throws<InvalidOperationException>(() => proxy.Echo("a"));
            // Assert.Single also shows that the handler ran exactly once for the one failed call.
            Assert.IsType<InvalidOperationException>(Assert.Single(handled));
        }

        private sealed class Handler : IServiceErrorHandler
        {
            private readonly List<Exception> _handled;
            public Handler(List<Exception> handled) => _handled = handled;
            public void HandleException(Exception ex) => _handled.Add(ex);
        }
    }
}
