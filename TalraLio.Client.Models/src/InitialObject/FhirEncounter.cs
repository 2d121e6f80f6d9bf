using System;
using System.Collections.Generic;
using System.Globalization;

namespace TalraLio.Client.Models.InitialObject
{
    /// <summary>
    /// Converter class to convert encounter properties to initial properties for creating a new work item.
    /// </summary>
    public class FhirEncounter : IInitialFormObject
    {
        /// <summary>
        /// Every DateTime property is written in this format, with a 24-hour clock and no seconds.
        /// For example, 5 March 2021 14:07 becomes "2021/03/05 14:07".
        /// </summary>
        private const string DateTimeFormat = "yyyy/MM/dd HH:mm";

        /// <summary>
        /// Gets or sets the taskAmbientType for the encounter.
        /// </summary>
        public TaskAmbientType TaskAmbientType { get; set; }

        /// <summary>
        /// Gets or sets the encounter identifier.
        /// </summary>
        public string EncounterId { get; set; }

        /// <summary>
        /// Gets or sets the start date of the encounter.
        /// </summary>
        public DateTime? EncounterStartDate { get; set; }

        /// <summary>
        /// Gets or sets the patient first name.
        /// </summary>
        public string PatientFirstName { get; set; }

        /// <summary>
        /// Gets or sets the patient last name.
        /// </summary>
        public string PatientLastName { get; set; }

        /// <summary>
        /// Gets or sets the patient name.
        /// </summary>
        public string PatientName { get; set; }

        /// <summary>
        /// Gets or sets the patient identifier.
        /// </summary>
        public string PatientId { get; set; }

        /// <summary>
        /// Gets or sets the patient date of birth.
        /// </summary>
        public DateTime? PatientDOB { get; set; }

        /// <summary>
        /// Gets or sets the clinic.
        /// </summary>
        public string Clinic { get; set; }

        /// <summary>
        /// Gets or sets the patient gender.
        /// </summary>
        public string Gender { get; set; }

        /// <summary>
        /// Gets or sets the patient address.
        /// </summary>
        public string PatientAddress { get; set; }

        /// <summary>
        /// Gets or sets the patient address in a single line.
        /// </summary>
        public string PatientAddressSingleLine { get; set; }

        /// <summary>
        /// Gets or sets the patient street address.
        /// </summary>
        public string PatientStreetMailingAddress { get; set; }

        /// <summary>
        /// Gets or sets the patient other designation.
        /// </summary>
        public string PatientOtherDesignation { get; set; }

        /// <summary>
        /// Gets or sets the patient city.
        /// </summary>
        public string PatientCity { get; set; }

        /// <summary>
        /// Gets or sets the patient state province.
        /// </summary>
        public string PatientStateProvince { get; set; }

        /// <summary>
        /// Gets or sets the patient zip code.
        /// </summary>
        public string PatientZipPostalCode { get; set; }

        /// <summary>
        /// Gets or sets the start date the address is valid.
        /// </summary>
        public DateTime? PatientAddressValidityEffectiveDate { get; set; }

        /// <summary>
        /// Gets or sets the last date the address will be valid.
        /// </summary>
        public DateTime? PatientAddressValidityExpirationDate { get; set; }

        /// <summary>
        /// Gets or sets the type of address the patient has
        /// </summary>
        public string PatientAddressType { get; set; }

        /// <summary>
        /// Gets or sets the patient nhs trace status.
        /// </summary>
        public string NHSTraceStatus { get; set; }

        /// <summary>
        /// Gets or sets the hospital service code.
        /// </summary>
        public string HospitalService { get; set; }

        /// <summary>
        /// Gets or sets the visit id.
        /// </summary>
        public string VisitID { get; set; }

        /// <summary>
        /// Gets or sets the description of the clinic.
        /// </summary>
        public string ClinicDescription { get; set; }

        /// <summary>
        /// Gets or sets the field holding custom clinic data.
        /// </summary>
        public string CustomClinicField1 { get; set; }

        /// <summary>
        /// Gets or sets the field holding custom clinic data.
        /// </summary>
        public string CustomClinicField2 { get; set; }

        /// <summary>
        /// Gets or sets the field holding custom clinic data.
        /// </summary>
        public string CustomClinicField3 { get; set; }

        /// <summary>
        /// Gets or sets the field holding custom clinic data.
        /// </summary>
        public string CustomClinicField4 { get; set; }

        /// <summary>
        /// Gets or sets the field holding custom clinic data.
        /// </summary>
        public string CustomClinicField5 { get; set; }

        /// <summary>
        /// Gets or sets the field holding custom patient data.
        /// </summary>
        public string CustomPatientField1 { get; set; }

        /// <summary>
        /// Gets or sets the field holding custom patient data.
        /// </summary>
        public string CustomPatientField2 { get; set; }

        /// <summary>
        /// Gets or sets the field holding custom patient data.
        /// </summary>
        public string CustomPatientField3 { get; set; }

        /// <summary>
        /// Gets or sets the field holding custom patient data.
        /// </summary>
        public string CustomPatientField4 { get; set; }

        /// <summary>
        /// Gets or sets the field holding custom patient data.
        /// </summary>
        public string CustomPatientField5 { get; set; }

        /// <summary>
        /// Gets or sets the user that last updated this encounter.
        /// </summary>
        public string LastActionedBy { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the patient has consented.
        /// </summary>
        public bool? PatientConsent { get; set; }

        /// <summary>
        /// Gets or sets the patient class
        /// </summary>
        public string PatientClass { get; set; }

        /// <summary>
        /// Gets or sets the patient identifier type code
        /// </summary>
        public string PatientIdentifierTypeCode { get; set; }

        /// <summary>
        /// Gets or sets the patient identifier list id
        /// </summary>
        public string PatientIdentifierListId { get; set; }

        /// <summary>
        /// Gets or sets the patient identifier list code
        /// </summary>
        public string PatientIdentifierListCode { get; set; }

        /// <summary>
        /// Gets or sets the patient prefix
        /// </summary>
        public string PatientPrefix { get; set; }

        /// <summary>
        /// Gets or sets the patient deceased date time
        /// </summary>
        public DateTime? PatientDeceasedDateTime { get; set; }

        /// <summary>
        /// Gets or sets the patient primary facility organization name
        /// </summary>
        public string PatientPrimaryFacilityOrganizationName { get; set; }

        /// <summary>
        /// Gets or sets the patient primary facility organization id
        /// </summary>
        public string PatientPrimaryFacilityOrganizationId { get; set; }

        /// <summary>
        /// Gets or sets the patient primary care id
        /// </summary>
        public string PatientPrimaryCareID { get; set; }

        /// <summary>
        /// Gets or sets the patient primary care family name
        /// </summary>
        public string PatientPrimaryCareFamilyName { get; set; }

        /// <summary>
        /// Gets or sets the patient primary care given name
        /// </summary>
        public string PatientPrimaryCareGivenname { get; set; }

        /// <summary>
        /// Gets or sets the patient primary care middle initial
        /// </summary>
        public string PatientPrimaryCareMiddleInitial { get; set; }

        /// <summary>
        /// Gets or sets the patient primary care prefix
        /// </summary>
        public string PatientPrimaryCarePrefix { get; set; }

        /// <summary>
        /// Gets or sets the patient primary care degree
        /// </summary>
        public string PatientPrimaryCareDegree { get; set; }

        /// <summary>
        /// Gets or sets the patient primary care address
        /// </summary>
        public string PatientPrimaryCareAddress { get; set; }

        /// <summary>
        /// Gets or sets the patient primary care street mailing address
        /// </summary>
        public string PatientPrimaryCareStreetMailingAddress { get; set; }

        /// <summary>
        /// Gets or sets the patient primary care other designation
        /// </summary>
        public string PatientPrimaryCareOtherDesignation { get; set; }

        /// <summary>
        /// Gets or sets the patient primary care city
        /// </summary>
        public string PatientPrimaryCareCity { get; set; }

        /// <summary>
        /// Gets or sets the patient primary care state/province
        /// </summary>
        public string PatientPrimaryCareStateProvince { get; set; }

        /// <summary>
        /// Gets or sets the patient primary care zip/postal code
        /// </summary>
        public string PatientPrimaryCareZipPostalCode { get; set; }

        /// <summary>
        /// Gets or sets the attending doctor id
        /// </summary>
        public string AttendingDoctorId { get; set; }

        /// <summary>
        /// Gets or sets the attending doctor family name
        /// </summary>
        public string AttendingDoctorFamilyName { get; set; }

        /// <summary>
        /// Gets or sets the attending doctor surname
        /// </summary>
        public string AttendingDoctorSurname { get; set; }

        /// <summary>
        /// Gets or sets the attending doctor given name
        /// </summary>
        public string AttendingDoctorGivenName { get; set; }

        /// <summary>
        /// Gets or sets the attending doctor middle initial
        /// </summary>
        public string AttendingDoctorMiddleInitial { get; set; }

        /// <summary>
        /// Gets or sets the attending doctor prefix
        /// </summary>
        public string AttendingDoctorPrefix { get; set; }

        /// <summary>
        /// Gets or sets the attending doctor degree
        /// </summary>
        public string AttendingDoctorDegree { get; set; }

        /// <summary>
        /// Gets or sets the referring doctor id
        /// </summary>
        public string ReferringDoctorId { get; set; }

        /// <summary>
        /// Gets or sets the referring doctor family name
        /// </summary>
        public string ReferringDoctorFamilyName { get; set; }

        /// <summary>
        /// Gets or sets the referring doctor surname
        /// </summary>
        public string ReferringDoctorSurname { get; set; }

        /// <summary>
        /// Gets or sets the referring doctor given name
        /// </summary>
        public string ReferringDoctorGivenName { get; set; }

        /// <summary>
        /// Gets or sets the referring doctor middle initial
        /// </summary>
        public string ReferringDoctorMiddleInitial { get; set; }

        /// <summary>
        /// Gets or sets the referring doctor prefix
        /// </summary>
        public string ReferringDoctorPrefix { get; set; }

        /// <summary>
        /// Gets or sets the referring doctor degree
        /// </summary>
        public string ReferringDoctorDegree { get; set; }

        /// <summary>
        /// Gets or sets the consulting doctor id
        /// </summary>
        public string ConsultingDoctorId { get; set; }

        /// <summary>
        /// Gets or sets the consulting doctor family name
        /// </summary>
        public string ConsultingDoctorFamilyName { get; set; }

        /// <summary>
        /// Gets or sets the consulting doctor surname
        /// </summary>
        public string ConsultingDoctorSurname { get; set; }

        /// <summary>
        /// Gets or sets the consulting doctor given name
        /// </summary>
        public string ConsultingDoctorGivenName { get; set; }

        /// <summary>
        /// Gets or sets the consulting doctor middle initial
        /// </summary>
        public string ConsultingDoctorMiddleInitial { get; set; }

        /// <summary>
        /// Gets or sets the consulting doctor prefix
        /// </summary>
        public string ConsultingDoctorPrefix { get; set; }

        /// <summary>
        /// Gets or sets the consulting doctor degree
        /// </summary>
        public string ConsultingDoctorDegree { get; set; }

        /// <inheritdoc />
        public bool Actioned { get; set; } = true;

        /// <summary>
        /// Converts the object to a dictionary.
        /// </summary>
        /// <returns>The dictionary.</returns>
        public Dictionary<string, string> ToDictionary()
        {
            // Keys are property names in lower case, for example PatientDOB becomes "patientdob".
            // Values are strings.
            var dictionary = new Dictionary<string, string>();
            // Reflection covers every public property, including Actioned and TaskAmbientType.
            // Adding a property therefore adds a key automatically.
            foreach (var property in GetType().GetProperties())
            {
                var value = property.GetValue(this);
                // Null properties, including unset nullable dates and bools, are left out instead
                // of being written as empty strings.
                if (value != null)
                {
                    // A boxed DateTime? has the DateTime type code, so nullable dates take this
                    // branch and get the fixed format.
                    if (Type.GetTypeCode(value.GetType()) == TypeCode.DateTime)
                    {
                        // ToLower uses the current culture, whereas FhirEncounterMapping uses
                        // ToLowerInvariant.
                        dictionary[property.Name.ToLower()] = ((DateTime)value).ToString(DateTimeFormat, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // Other values use their default ToString. For example, true becomes
                        // "True" and enums become their member name.
                        dictionary[property.Name.ToLower()] = value.ToString();
                    }
                }
            }

            return dictionary;
        }
    }
}
