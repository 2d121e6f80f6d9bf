/*
 * Declares a single parameterless Initialise operation that returns nothing.
 */
namespace TalraLio.Services.Common.Configuration
{
    public interface IServicesManager
    {
        void Initialise();
    }
}
