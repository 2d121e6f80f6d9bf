/*
 * Builds a FHIR encounter mapping from a form's values, renaming keys through a server-supplied
 * key mapping.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Models.InitialObject;

namespace Talralio.Client.Module.Healthcare.Helpers
{
    public interface IHealthcareFhirPropertiesBuilder
    {
        Task<IInitialFormObject> BuildFhirProperties(IInitialFormObject initialFormObject);
    }

    public class HealthcareFhirPropertiesBuilder : IHealthcareFhirPropertiesBuilder
    {
        private readonly IHealthcareService _healthcareService;
        public HealthcareFhirPropertiesBuilder(ISession session)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));
            _healthcareService = session.GetService<IHealthcareService>();
        }

        /// <summary>
        /// Fetches the mappings on every call. Keys found in the mapping are renamed; all other
        /// keys are copied unchanged. Writes go through the indexer, so when two source keys land
        /// on the same target, the later one in enumeration order wins. Example: mapping
        /// {PatientName→patient.name} with input {PatientName:"A", Room:"4"} gives
        /// {patient.name:"A", Room:"4"}. The result is a new object, not the input.
        /// </summary>
        public async Task<IInitialFormObject> BuildFhirProperties(IInitialFormObject initialFormObject)
        {
            var fhirDataMappings = await _healthcareService.GetFhirDataMappingsAsync();
            var initialFormObjectDictionary = initialFormObject.ToDictionary();
            var fhirEncounterMapping = new FhirEncounterMapping();

            foreach (var kvp in initialFormObjectDictionary)
            {
                if (fhirDataMappings.TryGetValue(kvp.Key, out var mappedKey))
                {
                    fhirEncounterMapping.MappedProperties[mappedKey] = kvp.Value;
                }
                else
                {
                    fhirEncounterMapping.MappedProperties[kvp.Key] = kvp.Value;
                }
            }

            return fhirEncounterMapping;
        }
    }
}
