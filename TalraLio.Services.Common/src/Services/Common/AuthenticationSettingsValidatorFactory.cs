/*
 * Maps a provider kind to a new validator instance: username goes to local credentials, and Active
 * Directory and Azure AD each get their own validator. Any other kind throws
 * NotSupportedException.
 */
using System;
using TalraLio.NetCommon;

namespace TalraLio.Services.Common
{
	public class AuthenticationSettingsValidatorFactory : IAuthenticationSettingsValidatorFactory
	{
		public IAuthenticationSettingsValidator Create(ProviderKind authProvider)
		{
			switch (authProvider)
			{
				case ProviderKind.Username:
					return new LocalCredentialsSettingsValidator();
				case ProviderKind.ActiveDirectory:
					return new ActiveDirectoryAuthenticationSettingsValidator();
				case ProviderKind.AzureActiveDirectory:
					return new AzureADAuthenticationSettingsValidator();
				default:
					throw new NotSupportedException("authProvider");
			}
		}
	}
}
