/*
 * Checks a provider's list of authentication settings against shared rules, which each subclass
 * tunes with three virtual flags and a configuration hook. Validate runs the checks in a fixed
 * order: presence, exact type, domain presence, spaces, duplicates, then configuration. It returns
 * at the first failure. The exception is invalid configuration, which is checked for every entry,
 * so a later failing entry overwrites an earlier one's message. A result with no error set means
 * the settings passed.
 */
using System.Collections.Generic;
using System.Linq;
using TalraLio.Services.Common.Model.Authentication;

namespace TalraLio.Services.Common
{
	public abstract class AuthenticationSettingsValidator<T> : IAuthenticationSettingsValidator where T : AuthenticationSettings
	{
		public virtual bool SettingsRequired => true;

		public virtual bool DomainRequired => true;

		public virtual bool ConfigurationRequired => true;

		protected virtual ErrorResult ValidateConfiguration(AuthenticationConfiguration configuration)
		{
			return new ErrorResult();
		}

		public ValidationResult Validate(IEnumerable<AuthenticationSettings> authenticationSettings)
		{
			var result = new ValidationResult();

			// Null and empty lists are treated alike; when settings are optional, the untouched
			// result reports success.
			if (authenticationSettings == null || !authenticationSettings.Any())
			{
				if (SettingsRequired)
				{
					result.Error = ValidationError.SettingsMissing;
				}

				return result;
			}

			// The type must match T exactly, so subclasses of T are rejected; with T as the base
			// AuthenticationSettings, any derived settings type fails.
			if (authenticationSettings.Any(x => x.GetType() != typeof(T)))
			{
				result.Error = ValidationError.SettingsInvalid;
				return result;
			}

			if (DomainRequired && CheckDomainListIfNullOrEmpty(authenticationSettings))
			{
				result.Error = ValidationError.DomainMissing;
				result.ErrorMessage = "Domain(s) cannot be null or empty";
				return result;
			}

			if (authenticationSettings.Any(x => x.Domains != null && x.Domains.Any(domainName => domainName.Contains(" "))))
			{
				result.Error = ValidationError.DomainInvalid;
				result.ErrorMessage = "Domain(s) cannot contain whitespaces";
				return result;
			}

			// Domains from all entries are lowercased and pooled, so repeats across entries count:
			// Corp.com and corp.com give a count of 2 but only 1 distinct, which fails the check
			// below.
			var domains = authenticationSettings.Where(x => x.Domains != null && x.Domains.Any())
				.SelectMany(x => x.Domains)
				.Select(x => x.ToLower());

			if (domains.Distinct().Count() != domains.Count())
			{
				result.Error = ValidationError.DomainInvalid;
				result.ErrorMessage = "Same domain occurs more than once";
				return result;
			}

			foreach (var settings in authenticationSettings)
			{
				if (ConfigurationRequired && settings.Configuration == null)
				{
					result.Error = ValidationError.ConfigurationMissing;
					return result;
				}

				// A null configuration gets here only when ConfigurationRequired is false, and
				// such entries skip the hook.
				if (settings.Configuration == null)
				{
					continue;
				}

				ErrorResult errorResult = ValidateConfiguration(settings.Configuration);

				if (errorResult.IsError)
				{
					result.Error = ValidationError.ConfigurationInvalid;
					result.ErrorMessage = errorResult.ErrorMessage;
				}
			}

			return result;
		}

		/// <summary>
		/// True when any entry has a null or empty domain list, or contains a null or empty domain
		/// name.
		/// </summary>
		private static bool CheckDomainListIfNullOrEmpty(IEnumerable<AuthenticationSettings> authenticationSettings)
		{
			return authenticationSettings.Any(x => x.Domains == null || !x.Domains.Any()
												   || x.Domains.Any(domainName => domainName == "" || domainName == null));
		}
	}
}
