using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace TalraLio.Client.Services.Common.CustomBindings
{
    /// <summary>
    /// The binding of the local services: a TCP binding with Windows transport security that
    /// listens only on the exact host of the address (localhost). Under Mono, whose WCF has no
    /// Windows stream security and cannot share one TCP port between the two service hosts, it is
    /// a plain HTTP binding on the same loopback-only address (Mono's HTTP listener shares a port).
    /// There the host program's config must turn off the services' HTTP help page
    /// (serviceDebug httpHelpPageEnabled="false" in a nameless service behavior): Mono opens it on
    /// every interface of the same port, which clashes with the loopback-only listener.
    /// </summary>
    public class BindingFactory : IBindingFactory
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromMinutes(1);

        private static readonly bool IsMono = Type.GetType("Mono.Runtime") != null;

        public Binding CreateSecureBinding()
        {
            if (IsMono)
            {
                return new BasicHttpBinding(BasicHttpSecurityMode.None)
                {
                    HostNameComparisonMode = HostNameComparisonMode.Exact,
                    OpenTimeout = Timeout,
                    CloseTimeout = Timeout,
                    SendTimeout = Timeout,
                    ReceiveTimeout = Timeout
                };
            }

            var binding = new NetTcpBinding(SecurityMode.Transport)
            {
                HostNameComparisonMode = HostNameComparisonMode.Exact,
                OpenTimeout = Timeout,
                CloseTimeout = Timeout,
                SendTimeout = Timeout,
                ReceiveTimeout = Timeout
            };
            binding.Security.Transport.ClientCredentialType = TcpClientCredentialType.Windows;
            binding.Security.Transport.ProtectionLevel = System.Net.Security.ProtectionLevel.EncryptAndSign;
            return binding;
        }
    }
}
