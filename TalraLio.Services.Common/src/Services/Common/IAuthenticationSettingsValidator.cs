/*
 * Checks a sequence of AuthenticationSettings together and returns one ValidationResult for the
 * whole sequence.
 */
using System.Collections.Generic;
using TalraLio.Services.Common.Model.Authentication;

namespace TalraLio.Services.Common
{
	public interface IAuthenticationSettingsValidator
	{
		ValidationResult Validate(IEnumerable<AuthenticationSettings> authenticationSettings);
	}
}
