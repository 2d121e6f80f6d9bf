using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Services.Workers
{
    internal static class IntegrationConfigurationExtensions
    {
        /// <summary>The configurations as a list in integration id order, so callers see a stable order.</summary>
        public static List<IntegrationConfiguration> ToSortedList(this IEnumerable<IntegrationConfiguration> configurations)
        {
            return configurations.OrderBy(configuration => configuration.IntegrationId).ToList();
        }
    }
}
