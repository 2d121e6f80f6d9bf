/*
 * Copies the name/value pairs of the dictionary given at construction onto each log event it
 * enriches.
 */
using System.Collections.Generic;
using Serilog.Core;
using Serilog.Events;

namespace TalraLio.Client.Logging
{
    internal class PropertiesEnricher : ILogEventEnricher
    {
        private readonly IDictionary<string, object> _properties;

        public PropertiesEnricher(IDictionary<string, object> properties)
        {
            _properties = properties;
        }

        public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
        {
            foreach (var kvp in _properties)
            {
                var eventProperty = propertyFactory.CreateProperty(kvp.Key, kvp.Value);
                // Properties already on the event win: a dictionary "ActivityId" is skipped if the
                // event already has one.
                logEvent.AddPropertyIfAbsent(eventProperty);
            }
        }
    }
}
