/*
 * Maps single key-value fields between the configuration form and the layout form, in either
 * direction.
 */
using System.Collections.Generic;

namespace TalraLio.Common.Devices.Configuration
{
    public interface ILayoutConfigurationMapper
    {
        KeyValuePair<string, object> ToLayoutField(KeyValuePair<string, object> configurationField);
        KeyValuePair<string, object> ToConfigurationField(KeyValuePair<string, object> layoutField);
    }
}
