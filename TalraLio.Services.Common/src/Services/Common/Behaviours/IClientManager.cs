/*
 * Returns a ClientDetails from the header model namespace through its single method.
 */
using TalraLio.Services.Common.Model.Headers;

namespace TalraLio.Services.Common.Behaviours
{
	public interface IClientManager
	{
		ClientDetails GetClientDetails();
	}
}
