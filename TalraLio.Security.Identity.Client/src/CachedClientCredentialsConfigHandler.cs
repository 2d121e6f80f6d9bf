/*
 * Configuration element that lets a WCF config file attach CachedClientCredentials as an endpoint
 * behaviour. When the configuration system builds the behaviour, CreateBehavior gets new
 * credentials from the injected factory and then applies the configured client-credential settings
 * to them. The configured values therefore land on top of whichever cache the factory chose.
 */
using System;
using System.Configuration;
using System.ServiceModel.Configuration;

namespace TalraLio.Security.Identity.Client
{
	public class CachedClientCredentialsConfigHandler : ClientCredentialsElement
	{
		private ConfigurationPropertyCollection _properties;
		private readonly ICachedClientCredentialsFactory _cachedClientCredentialsFactory;

		public CachedClientCredentialsConfigHandler() : this(new CachedClientCredentialsFactory())
		{
		}

		public CachedClientCredentialsConfigHandler(ICachedClientCredentialsFactory cachedClientCredentialsFactory)
		{
			// Rejecting null here means CreateBehavior never calls a missing factory.
			if(cachedClientCredentialsFactory == null)
			{
				throw new ArgumentNullException("cachedClientCredentialsFactory");
			}

			_cachedClientCredentialsFactory = cachedClientCredentialsFactory;
		}

		public override Type BehaviorType
		{
			get
			{
			return typeof(CachedClientCredentials);
			}
		}

		protected override ConfigurationPropertyCollection Properties
		{
			get
			{
			if(_properties == null)
			{
				var properties = base.Properties;
				
				_properties = properties;
				}
				
				return _properties;
			}
		}

		protected override object CreateBehavior()
		{
			var credentials = _cachedClientCredentialsFactory.Create();

			ApplyConfiguration(credentials);

			return credentials;
		}
	}
}
