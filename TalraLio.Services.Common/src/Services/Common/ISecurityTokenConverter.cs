/*
 * Builds a SecurityToken with a given expiry date, either from a set of claims or from an access
 * token string.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens;
using System.Security.Claims;

namespace TalraLio.Services.Common
{
	public interface ISecurityTokenConverter
	{
		SecurityToken Convert(IEnumerable<Claim> claims, DateTime expiryDate);

		SecurityToken Convert(string accessToken, DateTime expiryDate);
	}
}
