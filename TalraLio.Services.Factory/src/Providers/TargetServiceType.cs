/*
 * Names two service targets, Services and Broker.
 */
namespace TalraLio.Services.Factory.Providers
{
	public enum TargetServiceType
	{
		Services,
		Broker
	}
}
