/*
 * Registers a ServiceDetails entry and returns a bool; by default it replaces an existing entry.
 */
using TalraLio.Core;
using TalraLio.Core.Credentials;
using TalraLio.Services.Common.Interfaces;

namespace TalraLio.Services.Factory.Interfaces
{
	public interface IServiceRegistration
	{
		bool RegisterServiceDetails(ServiceDetails serviceDetails, bool replaceExisting = true);
	}
}
