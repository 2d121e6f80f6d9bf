/*
 * Decides which requested client modules the signed-in user may use. It reads the "right" claims
 * from the access token's JWT and matches them against a fixed table of rights for each module id.
 * ValidateApplicationModules converts the module enums to ids and builds one licence state per id.
 * It then either returns the whole list or throws AuthorisationException if even one module is
 * unlicensed.
 */
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Data.Model;
using TalraLio.NetCommon;
using TalraLio.Rest.Client.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;

namespace TalraLio.Client.API.Comms
{
	internal class ModuleAuthorizationValidator : IModuleAuthorizationValidator
	{
		/// <summary>
		/// Maps a module id to the rights that grant it; holding any one of the listed rights is
		/// enough.
		/// </summary>
		private static readonly Dictionary<int, Guid[]> ClaimMappings = new()
		{
			[3] = [PelriRo.UserRights.CreateNowTask, PelriRo.UserRights.CreateTaskOnBehalfOf, PelriRo.UserRights.CreateNowTaskOnBehalfOfAllUsers],
		};

		private readonly IAccessTokenProvider _accessTokenProvider;

		public ModuleAuthorizationValidator(IAccessTokenProvider accessTokenProvider)
			=> _accessTokenProvider = accessTokenProvider ?? throw new ArgumentNullException(nameof(accessTokenProvider));

		public List<ClientApplicationLicenceState> ValidateApplicationModules(IReadOnlyCollection<IClientModule> clientModules)
		{
			var modules = clientModules.Select(m => (int)m.Module).ToArray();
			if (!modules.Any())
			{
				// With no modules requested, the token is never read.
				return [];
			}

			var licenceStates = CheckUserRightsStateForModules(modules).ToList();

			// A user is considered not authorised and not licensed when the user is not authorised for any of the module rights
			if (licenceStates.Any(x => !x.IsLicensed))
			{
				throw new AuthorisationException();
			}

			return licenceStates;
		}

		private IEnumerable<ClientApplicationLicenceState> CheckUserRightsStateForModules(int[] moduleIds)
		{
			var results = new List<ClientApplicationLicenceState>();
			var decodedToken = _accessTokenProvider.GetJwtToken();

			// Each right claim must parse as a Guid; otherwise the Guid constructor throws
			// FormatException.
			var rightsClaims = decodedToken.Claims.Where(x => x.Type == "right").Select(x => new Guid(x.Value)).ToList();
			foreach (var moduleId in moduleIds)
			{
				var module = new ClientApplicationLicenceState
				{
					ApplicationId = 0,
					IsAuthorised = false,
					IsLicensed = false
				};

				// For example, with ids [3, 7] and a token holding only CreateNowTask, id 3
				// becomes authorised and licensed. Id 7 has no entry, so it stays unlicensed and
				// the caller throws.
				if (ClaimMappings.TryGetValue(moduleId, out var claims))
				{
					module.ApplicationId = moduleId;
					module.IsAuthorised = claims.Intersect(rightsClaims).Any();
					module.IsLicensed = module.IsAuthorised;
				}
				else
				{
					// An id with no table entry keeps IsLicensed false, so any unmapped module
					// makes ValidateApplicationModules throw.
					module.ApplicationId = moduleId;
				}

				results.Add(module);
			}

			return results;
		}
	}
}
