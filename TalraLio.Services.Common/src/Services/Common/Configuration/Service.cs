/*
 * Holds a service name and whether it uses a configuration file.
 */
namespace TalraLio.Services.Common.Configuration
{
    public class Service
    {
        public string Name { get; set; }

        public bool UseConfigFile { get; set; }
    }
}
