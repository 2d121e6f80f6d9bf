/*
 * Wraps claims, or a raw access token turned into a single jwt claim, in an assertion built by a
 * Saml2SecurityTokenHandler, then exposes it to WCF as a GenericXmlSecurityToken. The assertion
 * lifetime runs from the clock wrapper's current UTC time to the caller's expiry, and the same two
 * times bound the returned token. The internal constructor takes the clock, while the public one
 * uses DateTimeWrapper.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IdentityModel.Protocols.WSTrust;
using System.IdentityModel.Tokens;
using System.Security.Claims;
using System.Xml.Linq;
using TalraLio.Services.Common.Extensions;
using TalraLio.Services.Common.Wrappers;

namespace TalraLio.Services.Common
{
	/// <summary>
	/// Basic converter from JSON Web Token (JWT) to Service Model Security Token.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class SecurityTokenConverter : ISecurityTokenConverter
	{
		private readonly SecurityTokenHandler _securityTokenHandler;

		private readonly IDateTimeWrapper _dateTimeWrapper;

		/// <summary>
		/// Constructor.
		/// </summary>
		public SecurityTokenConverter() : this(new DateTimeWrapper()) {}


		internal SecurityTokenConverter(IDateTimeWrapper dateTimeWrapper)
		{
            _securityTokenHandler = new Saml2SecurityTokenHandler();
            _dateTimeWrapper = dateTimeWrapper ?? throw new ArgumentNullException(nameof(dateTimeWrapper));
        }

		/// <inheritdoc/>
		public SecurityToken Convert(string accessToken, DateTime expires)
		{
			// The access token travels as the value of one claim of type jwt.
			return Convert(new[]
            {
			    new Claim("jwt", accessToken)
            }, expires);
        }

        public SecurityToken Convert(IEnumerable<Claim> claims, DateTime expires)
        {
		    if (claims == null)
				throw new ArgumentNullException(nameof(claims));

		    // Claims are added in the order given; an empty sequence gives an identity with no
		    // claims.
		    var identity = new ClaimsIdentity("saml");
			foreach (var claim in claims)
            {
				identity.AddClaim(claim);
			}

			// Read once, so the assertion lifetime and the token's effective time share the same
			// start.
			var now = _dateTimeWrapper.UtcNow;

			var securityTokenDescriptor = new SecurityTokenDescriptor
			{
				TokenType = "urn:oasis:names:tc:SAML:1.0:assertion",
				TokenIssuerName = "urn:wrappedjwt",
				Subject = identity,
				Lifetime = new Lifetime(now, expires),
			};

			var claimsTokenXml = XElement.Parse(_securityTokenHandler.CreateToken(securityTokenDescriptor).ToTokenXmlString())
				.ToXmlElement();

			// No proof token, token references or authorization policies are attached, only the
			// XML and its validity window.
			var securityToken = new GenericXmlSecurityToken(claimsTokenXml, null, now, expires, null, null,
				null);
			return securityToken;
		}
    }
}
