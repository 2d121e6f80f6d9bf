/*
 * Checks a deserialised configuration before it is used. It reports either success or the names of
 * the required properties that were left null.
 */
using System.Linq;
using System.ComponentModel.DataAnnotations;

namespace TalraLio.Client.AddIns.Attachments.iManage.Configuration
{
    sealed internal class ImanageConfigurationValidator
    {
        private readonly DeserialisedImanageConfiguration _configuration;

        internal ImanageConfigurationValidator(DeserialisedImanageConfiguration configurationDetails)
        {
            _configuration = configurationDetails;
        }

        internal (bool IsValid, string Message) Validate()
        {
            // This covers the deserialiser returning no object at all.
            if (_configuration == null)
            {
                return (false, "Invalid configuration details.");
            }

            // Reflection finds each public property that carries [Required] and whose value is
            // null. An empty string counts as present. If ClientId and Server are both absent, the
            // message lists both names, separated by commas.
            var missingRequiredProperties = _configuration.GetType().GetProperties()
                .Where(property => System.Attribute.IsDefined(property, typeof(RequiredAttribute)) && property.GetValue(_configuration) == null).ToList();

            return missingRequiredProperties.Any()
                ? (false, "Please make sure the following are present in the configuration: " + string.Join(", ", missingRequiredProperties.Select(item => item.Name)))
                : (true, "Configuration is Valid.");
        }
    }
}
