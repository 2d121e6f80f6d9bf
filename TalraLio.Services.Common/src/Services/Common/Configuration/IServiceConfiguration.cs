/*
 * Sets up a service through Initialise and registers class types by generic parameter.
 */
namespace TalraLio.Services.Common.Configuration
{
	public interface IServiceConfiguration
	{
		void Initialise();

		void Register<T>() where T : class;
	}
}
