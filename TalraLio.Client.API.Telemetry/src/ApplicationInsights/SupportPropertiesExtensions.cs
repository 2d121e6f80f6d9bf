/*
 * Fills the Properties of an SDK telemetry item. AddAll merges caller entries by overwriting
 * existing keys. AddStandardProperties then adds the fixed keys from a Configuration with Add, so
 * it has to run after AddAll, and a second call on the same item throws on the first key.
 */
namespace TalraLio.Client.API.Telemetry.ApplicationInsights
{
    using System.Collections.Generic;
    using TalraLio.Services.Common.Model;
    using Microsoft.ApplicationInsights.DataContracts;

    public static class SupportPropertiesExtensions
    {
        public static ISupportProperties AddAll(this ISupportProperties supportProperties, IDictionary<string, string> properties)
        {
            if (supportProperties != null && properties != null)
            {
                foreach (var item in properties)
                {
                    supportProperties.Properties[item.Key] = item.Value;
                }
            }

            return supportProperties;
        }

        public static ISupportProperties AddStandardProperties(this ISupportProperties supportProperties, Configuration configuration)
        {
            // A null configuration throws here, before any key is added.
            supportProperties.Properties.Add(PropertyKeys.Application, configuration.Application.ToString());
            supportProperties.Properties.Add(PropertyKeys.ApplicationVersion, configuration.ApplicationVersion);

            supportProperties.Properties.Add(PropertyKeys.SiteMode, configuration.SiteMode.ToString());
            // A null Guid? formats as an empty string, so the CompanyId key is present even when
            // no company is set.
            supportProperties.Properties.Add(PropertyKeys.CompanyId, configuration.CompanyId.ToString());
            supportProperties.Properties.Add(PropertyKeys.UserId, configuration.UserId.ToString());
            supportProperties.Properties.Add(PropertyKeys.UserRole, configuration.UserRole.ToString());
            supportProperties.Properties.Add(PropertyKeys.SessionId, configuration.SessionId);

            // Offline appears only when true; it is never written as False.
            if (configuration.IsOffline)
            {
                supportProperties.Properties.Add(PropertyKeys.Offline, bool.TrueString);
            }

            // BrokerAddress is added only for the Thin and Hybrid site modes; for any other mode
            // the key is absent.
            if (configuration.SiteMode == SiteMode.Thin || configuration.SiteMode == SiteMode.Hybrid)
            {
                supportProperties.Properties.Add(PropertyKeys.BrokerAddress, configuration.BrokerAddress);
            }

            return supportProperties;
        }
    }
}
