/*
 * Abstract base for ISettingsProvider: subclasses supply the host address per service type and the
 * authentication type, and may override virtual defaults for certificate checks, identities,
 * behaviours and credentials. Per-service ServiceSettings are built on the first request from
 * IServiceResolver data. They pass through the ConfigureServiceSettings hook and are then cached
 * in a concurrent dictionary. The STS address is derived from the host address of the WS-Trust
 * contract.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using TalraLio.Services.Common.ServiceModel;
using TalraLio.Services.Common.ServiceModel.Description;
using TalraLio.Services.Factory.Interfaces;

namespace TalraLio.Services.Factory.Providers
{
	[ExcludeFromCodeCoverage]
	public abstract class SettingsProvider : ISettingsProvider
	{
		/// <summary>
		/// Settings per service type, filled lazily by GetServiceSettings and not cleared anywhere
		/// in this class.
		/// </summary>
		private readonly ConcurrentDictionary<Type, ServiceSettings> _serviceSettings;
		private readonly IServiceResolver _serviceResolver;
		protected bool _useBearerTokens;


		public abstract Uri GetServiceHostAddress(Type serviceType);

		protected SettingsProvider()
			: this(ServiceResolver.Instance)
		{
		}

		protected SettingsProvider(IServiceResolver serviceResolver)
		{
			_serviceResolver = serviceResolver;
			_serviceSettings = new ConcurrentDictionary<Type, ServiceSettings>(); 
		}
				
		public abstract AuthenticationType AuthenticationType { get;}


		public virtual Uri StsAddress
		{
			get
			{
				// Special case, uses other endpoint
				return GetServiceHostAddress(typeof (IWSTrustChannelContract));
			}
			// Assignments are ignored; the getter recomputes the address from
			// GetServiceHostAddress on each read.
			set
			{}
		}

		/// <summary>
		/// Verifies cert CRL
		/// </summary>
		public virtual bool CheckCertificate
		{
			get { return false; }
		}

		/// <summary>
		/// Should only use the machines certificate chain when building chain of certs
		/// </summary>
		public virtual bool UseChainTrust
		{
			get { return true; }
		}

		/// <summary>
		/// Client should present a certificate
		/// </summary>
		public virtual bool RequiresClientCertificate
		{
			get { return false; }
		}

		/// <summary>
		/// Default Connection Buffer size
		/// </summary>
		public virtual int ConnectionBufferSize
		{
			get { return TalraLioBinding.DefaultConnectionBufferSizeInBytes; }
		}		

		public EndpointIdentity GetEndpointIdentity(Type serviceType)
		{
			var identityType = _serviceResolver.GetIdentityType(serviceType, AuthenticationType);

			// If the resolver answers SpnEndpointIdentity, the SPN identity is used. Any other
			// type, including null, falls back to the DNS identity, which stays null unless a
			// subclass overrides it.
			if (identityType == typeof (SpnEndpointIdentity))
			{
				return GetSpnEndpointIdentity(serviceType);
			}

			return GetDnsEndpointIdentity(serviceType);
		}

		public virtual DnsEndpointIdentity GetDnsEndpointIdentity(Type serviceType)
		{
			return null;
		}

		public virtual SpnEndpointIdentity GetSpnEndpointIdentity(Type serviceType)
		{
			return new SpnEndpointIdentity(string.Empty);
		}

		public virtual IEnumerable<IEndpointBehavior> GetEndpointBehaviours(Type serviceType)
		{
			return Enumerable.Empty<IEndpointBehavior>();
		}

		public bool UseBearerTokens
		{
			get { return _useBearerTokens; }
			set { _useBearerTokens = value; }
		}
		
		public virtual ClientCredentials GetClientCredentials(Type serviceType)
		{
			// ActiveDirectoryUsername gets the CustomClientCredentials subclass; every other
			// authentication type gets plain ClientCredentials.
			if (AuthenticationType == AuthenticationType.ActiveDirectoryUsername)
			{
				return new CustomClientCredentials();
			}

			return new ClientCredentials();
		}

		public virtual void ConfigureClientCredentials(ClientCredentials credentials, Type serviceType)
		{
			// Maps the two flags onto service certificate validation: with the defaults (chain
			// trust on, CRL check off) this gives ChainTrust and NoCheck.
			credentials.ServiceCertificate.Authentication.CertificateValidationMode = UseChainTrust ? X509CertificateValidationMode.ChainTrust : X509CertificateValidationMode.PeerTrust;
			credentials.ServiceCertificate.Authentication.RevocationMode = CheckCertificate ? X509RevocationMode.Online : X509RevocationMode.NoCheck;
		}

		public virtual ServiceSettings GetServiceSettings(Type serviceType)
		{
			// Two concurrent first calls for one type may each build settings; TryAdd keeps
			// whichever is added first, and the indexer returns that stored instance to both
			// callers.
			if (!_serviceSettings.ContainsKey(serviceType))
			{
				var settings = new ServiceSettings
				{
					UseConfigurationFile = false,
					UseIdentityConfiguration = _serviceResolver.ShouldUseIdentityConfiguration(serviceType),
					ConnectionPoolSettings = new ConnectionPoolSettings
					{
						Name = _serviceResolver.GetEndpointName(serviceType)
					}
				};

				// Runs before caching, so an override sees the defaults and can change them once
				// per type.
				ConfigureServiceSettings(serviceType, settings);

				_serviceSettings.TryAdd(serviceType, settings);
			}

			return _serviceSettings[serviceType];
		}

		/// <summary>
		/// Hook for subclasses; the base leaves the defaults unchanged.
		/// </summary>
		protected virtual void ConfigureServiceSettings(Type serviceType, ServiceSettings settings)
		{
		}

		protected virtual ClientCredentials GetClientCredentials()
		{
			if (AuthenticationType == AuthenticationType.ActiveDirectoryUsername)
			{
				return new CustomClientCredentials();
			}
			return new ClientCredentials();
		}

		public virtual bool CacheChannelFactory(Type serviceType)
		{
			// Reading this builds and caches the service's settings if they are not yet present.
			return GetServiceSettings(serviceType).CacheChannelFactory;
		}
	}
}
