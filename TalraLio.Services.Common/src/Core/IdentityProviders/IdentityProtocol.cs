/*
 * Describes an identity provider by URL and protocol. Each subclass sets Protocol in its
 * constructor, and KnownType lets the serializer accept either subclass where the base type is
 * declared.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace TalraLio.Core.IdentityProviders
{
	[DataContract]
	[KnownType(typeof(WSTrustIdentityProvider))]
	[KnownType(typeof(OidcIdentityProvider))]
	public abstract class IdentityProvider : MarshalByRefObject
	{
		[DataMember]
		public string Url { get; set; }
		[DataMember]
		public IdentityProtocol Protocol { get; set; }

		public bool UseOpenIdConnect => Protocol == IdentityProtocol.OpenIdConnect;

		protected IdentityProvider()
		{ }
	}

	[DataContract]
	public class OidcIdentityProvider : IdentityProvider
	{
		public OidcIdentityProvider()
		{
			// Deserialization skips this constructor, so Protocol then comes from the data.
			Protocol = IdentityProtocol.OpenIdConnect;
		}

		[DataMember]
		public OpenIdSettings Settings { get; set; }

		[DataMember]
		public bool AllowEmbeddedBrowser { get; set; }

		/// <summary>
		/// True only when Settings is present and holds at least one validation key.
		/// </summary>
		public bool SettingsConfigured => Settings != null && Settings.JsonValidationKeys.Any();
	}

	[DataContract]
	public class WSTrustIdentityProvider : IdentityProvider
	{
		public WSTrustIdentityProvider()
		{
			Protocol = IdentityProtocol.WSTrust;
		}
	}
}
