using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace TalraLio.Client.Models.InitialObject
{
    /// <summary>
    /// Initial work item parameter class that uses dynamic param mapping.
    /// </summary>
    public class FhirEncounterMapping : IInitialFormObject
    {
        private const string DateTimeFormat = "yyyy/MM/dd HH:mm";
        private const string DateFormat = "yyyy/MM/dd";

        /// <summary>
        /// Gets or sets the mapped properties.
        /// </summary>
        /// <value>The mapped properties.</value>
        public Dictionary<string, string> MappedProperties { get; private set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <inheritdoc />
        public Dictionary<string, string> ToDictionary()
        {
            // The result dictionary uses the default case-sensitive comparer. All keys are
            // therefore lowered before they are added.
            var result = new Dictionary<string, string>();

            // Apply the property mapping from the MappedProperties to the encounter properties.
            foreach (var mapping in MappedProperties)
            {
                // Entries with a null or empty value are skipped and produce no key.
                if (!string.IsNullOrEmpty(mapping.Value))
                {
                    // Any value that parses as a date is rewritten, including values that are not
                    // meant as dates.
                    result[mapping.Key.ToLowerInvariant()] = FormatValue(mapping.Value, DateTimeFormat);
                }
            }

            // Add fields prefixed with profiling for the new FHIR Profiling form.
            AddProfilingFields(result);
            return result;
        }

        /// <summary>
        /// Add profiling prefixed fields to the initial fields for creating new work item.
        /// </summary>
        /// <param name="result">The result.</param>
        private void AddProfilingFields(Dictionary<string, string> result)
        {
            // A key whose source property is not mapped is left out (removed below), as a mapped
            // property without a value is: a task's custom attributes hold no null values.
            result["profiling_parentname"] = GetPropertyValue("PatientName");
            result["profiling_childname"] = GetPropertyValue("PatientId");
            // The date of birth drops the time part, for example "2001/02/03". Unparseable values
            // are passed through unchanged.
            result["profiling_datetime"] = FormatValue(GetPropertyValue("PatientDOB"), DateFormat);
            result["profiling_location"] = GetPropertyValue("PatientlistDescription");
            result["profiling_startdate"] = FormatValue(GetPropertyValue("AppointmentDateTime"), DateTimeFormat);
            foreach (var key in result.Where(x => x.Value == null).Select(x => x.Key).ToList()) result.Remove(key);
        }

        /// <summary>
        /// Gets the patient property value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The mapped value, or null when the key is not mapped.</returns>
        private string GetPropertyValue(string key)
        {
            MappedProperties.TryGetValue(key, out string value);
            return value;
        }

        /// <summary>
        /// Formats the date time value to legacy format before passing to initialize a new work item.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="dateFormat">The date format.</param>
        /// <returns>The formatted value, or the value unchanged when it is not a date.</returns>
        private string FormatValue(string value, string dateFormat)
        {
            // Parsing uses the current culture. A null or empty value fails to parse and is
            // returned as is.
            return DateTime.TryParse(value, out DateTime date) ? date.ToString(dateFormat, CultureInfo.InvariantCulture) : value;
        }
    }
}
