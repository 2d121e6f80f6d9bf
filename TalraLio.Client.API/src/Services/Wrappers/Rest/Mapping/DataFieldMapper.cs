using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Services.Wrappers.Rest.Mapping;
using TalraLio.Client.API.Services.Workers.Interfaces;
using static TalraLio.NetCommon.Forms;
using TalraLio.Rest.Client.Tasks.Models.Task;
using TalraLio.Services.Common.Model;
using DataField = TalraLio.Rest.Client.Tasks.Models.Task.DataField;

namespace TalraLio.Client.API.Services.Wrappers.Rest.Mapping
{
    /// <summary>
    /// Maps custom attributes to data fields and vice versa. Performs a transformation
    /// between data items for forms and custom attributes as well.
    /// </summary>
    internal class DataFieldMapper : IDataFieldMapper
    {
        /// <summary>
        /// Mapping between 'Other' option fields and options for a particular control.
        /// </summary>
        private sealed class DataFieldControlMapping
        {
            /// <summary>
            /// Control type for the mapped data field.
            /// </summary>
            public ControlType ControlTypes { get; set; }

            /// <summary>
            /// Other options property identifier.
            /// </summary>
            public List<FormControlOption> ControlOptions { get; set; }

            /// <summary>
            /// Display format properties for control.
            /// </summary>
            public IEnumerable<(string Item1, string Item2)> Properties { get; set; }
        }

        /// <summary>
        /// The postfix of custom attribute names that are identified as options
        /// with form instance's 'other' control that must be validated before
        /// including in the list of custom attributes.
        /// </summary>
        internal const string OtherOptionIdPostfix = "6883e9aa-b40b-4727-b7e7-4d5acaf2f73e";

        /// <summary>
        /// The DateTime format that is used when custom attributes are stored. 
        /// </summary>
        internal const string CustomAttributeDateTimeFormat = "yyyy/MM/dd HH:mm";

        /// <summary>
        /// The Date format that is used when custom attributes are stored.
        /// </summary>
        internal const string CustomAttributeDateFormat = "yyyy/MM/dd";

        /// <summary>
        /// Date display format used by legacy sites.
        /// </summary>
        internal const string LegacyDateFormat = "dd/MM/yyyy";

        /// <summary>
        /// DateTime display format used by legacy sites.
        /// </summary>
        internal const string LegacyDateTimeFormat = "dd/MM/yyyy HH:mm";

        /// <summary>
        /// The name of the property used to store display format variables.
        /// </summary>
        internal const string DateTimeDisplayModePropertyName = "DisplayMode";

        /// <summary>
        /// The value that identifies a date only display mode.
        /// </summary>
        internal const string DateTimeDisplayModeDateOnly = "Date";

        /// <summary>
        /// The DateTime format expected by profiling stored procedures.
        /// </summary>
        internal const string LegacyProfilingDateTimeFormat = "yyyy/MM/dd";

        /// <summary>
        /// Formats tried, in order, by TryParseExact when reading dates back from stored
        /// attributes. The legacy day-first formats come after the year-first ones, so "2024/03/05"
        /// and "05/03/2024" both read as 5 March.
        /// </summary>
        internal static readonly string[] CustomAttributeDateFormats =
        {
            CustomAttributeDateTimeFormat, CustomAttributeDateFormat, LegacyDateFormat, LegacyDateTimeFormat,
            LegacyProfilingDateTimeFormat
        };

        /// <summary>
        /// The delimiter is small enough for not to appear as user input,
        /// easily copy-pastable, and does not depend on any framework specific
        /// code. Also, open to test for introduced side-effects.
        /// </summary>
        internal const string ArrayDelimiter = "%|%";

        /// <summary>
        /// The list of well-known API.Data.Fields that do not have to match the attribute names,
        /// as well as their custom attribute names.
        /// </summary>
        private static readonly Dictionary<string, string> WellKnownDataFields =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                //Profiling
                { WellKnownDataFieldNames.Profiling.Client, "profiling_parentname" },
                { WellKnownDataFieldNames.Profiling.Matter, "profiling_childname" },
                { WellKnownDataFieldNames.Profiling.ClientId, "profiling_parent_id" },
                { WellKnownDataFieldNames.Profiling.MatterId, "profiling_child_id" },
                { WellKnownDataFieldNames.Profiling.WorkType, "profiling_documenttype" },
                { WellKnownDataFieldNames.Profiling.Location, "profiling_location" },
                { WellKnownDataFieldNames.Profiling.DateTime, "profiling_datetime" },
                { WellKnownDataFieldNames.Profiling.OleDatetime, "profiling_ole_datetime" },
                { WellKnownDataFieldNames.Profiling.WorkflowGuid, "profiling_workflow_guid" },
                { WellKnownDataFieldNames.Profiling.PriorityGuid, "profiling_priority_guid" },
                { WellKnownDataFieldNames.Profiling.AppointmentId, "profiling_appointmentid" },
                { WellKnownDataFieldNames.Profiling.SessionName, "profiling_talralio_session_name" },
                { WellKnownDataFieldNames.Profiling.SessionDate, "profiling_talralio_session_date" },
                { WellKnownDataFieldNames.Profiling.AppointmentTime, "profiling_appointment_time" },
                { WellKnownDataFieldNames.Profiling.CdsOpaId, "profiling_cds_opa_id" },
                { WellKnownDataFieldNames.Profiling.Notes, "profiling_notes" },
                { WellKnownDataFieldNames.Profiling.StartDate, "profiling_startdate" },
                //iManage
                { WellKnownDataFieldNames.IManage.DocumentFolder, "sdk_imanagedocumentfolder" },
                { WellKnownDataFieldNames.IManage.Author, "sdk_imanageauthor" },
                { WellKnownDataFieldNames.IManage.AuthorFullName, "sdk_imanageauthorfullname" },
                { WellKnownDataFieldNames.IManage.DocumentTypeName, "sdk_imanagedocumenttypename" },
                { WellKnownDataFieldNames.IManage.DatabaseName, "sdk_imanagedatabasename" },
                { WellKnownDataFieldNames.IManage.WorkspaceId, "sdk_imanageworkspaceid" },
                { WellKnownDataFieldNames.IManage.DocumentFolderId, "sdk_imanagedocumentfolderid" },
            };

        /// <summary>
        /// Cache which stores the forms' controls based on their instance identifier. Each
        /// individual form does not have to be looked up based on the properties in the
        /// assigned task participants.
        /// </summary>
        private readonly ConcurrentDictionary<Guid,
            ConcurrentDictionary<string, DataFieldControlMapping>> _formCache;

        /// <summary>
        /// Lock to guarantee that at most one thread is retrieving and caching formInstance information.
        /// </summary>
        private readonly object _lock;
        
        /// <summary>
        /// <see cref="IFormWorker"/>
        /// </summary>
        private readonly IFormWorker _formWorker;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFieldMapper"/> class.
        /// </summary>
        public DataFieldMapper(IFormWorker formWorker)
        {
            // The worker is required because GetControlsForForm calls it the first time any form
            // instance is looked up.
            _formWorker = formWorker ?? throw new ArgumentNullException(nameof(formWorker));
            _formCache = new ConcurrentDictionary<Guid, ConcurrentDictionary<string, DataFieldControlMapping>>();
            _lock = new object();
        }

        /// <summary>
        /// Attempts to return the custom attribute name from mapped fields. If attribute does
        /// not exist in fields mapper, then we assume that name is a custom one.
        /// </summary>
        /// <returns>Returns the mapped custom attribute name otherwise returns original field name.</returns>
        /// <param name="fieldName">The field name.</param>
        private static string GetCustomAttributeName(string fieldName)
        {
            // Lookup is case-insensitive, so "profiling.client" maps to "profiling_parentname".
            // Any name not in the table is stored unchanged as the attribute name.
            return WellKnownDataFields.TryGetValue(fieldName, out var customAttributeName)
                ? customAttributeName
                : fieldName;
        }

        /// <summary>
        /// Attempts to return the well-known data field name from mapped fields.
        /// </summary>
        /// <param name="attributeName">The attribute name.</param>
        /// <param name="fieldName">The field name.</param>
        /// <returns>Returns true if field is known otherwise returns false.</returns>
        private static bool TryGetWellKnownDataFieldName(string attributeName, out string fieldName)
        {
            // The reverse lookup scans the values, and that comparison is ordinal and
            // case-sensitive, unlike the key comparer. "PROFILING_PARENTNAME" is therefore treated
            // as a custom attribute.
            if (!WellKnownDataFields.ContainsValue(attributeName))
            {
                fieldName = attributeName;
                return false;
            }

            // Each attribute name appears once in the table, so the first matching key is the only
            // one.
            fieldName = WellKnownDataFields.First(x => x.Value == attributeName).Key;
            return true;
        }

        /// <summary>
        /// <see cref="IDataFieldMapper.ToCustomAttributes"/>
        /// </summary>
        public List<TaskCustomAttribute> ToCustomAttributes(Guid taskId, Guid? formInstanceId,
            ICollection<DataField> dataFields)
        {
            // The result can hold more entries than dataFields: a form field with an "Other"
            // free-text answer adds one extra attribute, named after the option id.
            var attributes = new List<TaskCustomAttribute>();

            // Need to cache controls for each form
            var getFormControlsLazy = new Lazy<ConcurrentDictionary<string, DataFieldControlMapping>>(
                () => GetControlsForForm(formInstanceId!.Value));

            // Order of checks: well-known fields first, then values that are stored as-is, then
            // form transformation. A well-known field never reaches the form lookup, even when a
            // form is given.
            foreach (var dataFieldItem in dataFields)
            {
                var fieldName = dataFieldItem.FieldName;
                var customAttributeName = GetCustomAttributeName(fieldName);

                // Well-known fields are stored under their mapped attribute name. Their value is
                // turned into a string, with the two profiling dates reformatted.
                if (TryParseLegacyProfiling(fieldName, dataFieldItem.FieldValue, out var legacyProfilingAttribute))
                {
                    attributes.Add(new TaskCustomAttribute
                    {
                        TaskId = taskId,
                        Name = customAttributeName,
                        Value = legacyProfilingAttribute
                    });
                    continue;
                }

                // ParseDataFieldObject returns true for JSON numbers, booleans and empty strings.
                // These are joined and stored without form lookup. For example, 42 is stored as
                // "42".
                if (ParseDataFieldObject(dataFieldItem.FieldValue, out var parsedFieldValues))
                {
                    attributes.Add(new TaskCustomAttribute
                    {
                        TaskId = taskId,
                        Name = customAttributeName,
                        Value = string.Join(ArrayDelimiter, parsedFieldValues)
                    });

                    continue;
                }

                // Process as a form data item
                if (formInstanceId.HasValue)
                {
                    // The form layout is fetched only when a field actually needs it, and at most
                    // once per call. The lazy factory dereferences formInstanceId, so it is only
                    // reached inside this HasValue branch.
                    var parsedAttributes = TransformFormDataValues(getFormControlsLazy.Value, fieldName, parsedFieldValues);
                    attributes.AddRange(parsedAttributes.Select(parsedAttr => new TaskCustomAttribute
                    {
                        TaskId = taskId,
                        Name = parsedAttr.Item1,
                        Value = parsedAttr.Item2
                    }));
                }
                else
                {
                    // Without a form, JSON array values are joined with the delimiter. For
                    // example, ["a","b"] is stored as "a%|%b".
                    attributes.Add(new TaskCustomAttribute
                    {
                        TaskId = taskId,
                        Name = customAttributeName,
                        Value = string.Join(ArrayDelimiter, parsedFieldValues)
                    });
                }
            }

            return attributes;
        }

        /// <summary>
        /// <see cref="IDataFieldMapper.ToDataFields"/>
        /// </summary>
        public Dictionary<string, DataField> ToDataFields(IEnumerable<TaskCustomAttribute> attrs, Guid? formInstanceId)
        {
            // Later attributes that map to the same field name overwrite earlier ones.
            var dataFieldDictionary = new Dictionary<string, DataField>();

            // Need to cache controls for each form
            var getFormControlsLazy = new Lazy<ConcurrentDictionary<string, DataFieldControlMapping>>(
                () => GetControlsForForm(formInstanceId!.Value));

            // attrs is enumerated twice, here and in the loop below, so it must be re-enumerable.
            // "Other" free-text attributes are collected first so that the parent option can pick
            // up their text.
            var otherFreeTextAttrs = new List<TaskCustomAttribute>(attrs.Where(x => x.Name.EndsWith(OtherOptionIdPostfix, StringComparison.OrdinalIgnoreCase)));

            foreach (var attr in attrs)
            {
                // Ignore option "Other" custom attributes and associate its values with the parent option
                if (attr.Name.EndsWith(OtherOptionIdPostfix, StringComparison.OrdinalIgnoreCase))
                    continue;

                var dataField = new DataField
                {
                    FieldName = attr.Name,
                    FieldValue = attr.Value
                };

                // If field name is in known well known data fields list (a non-form data item), return immediately
                if (TryGetWellKnownDataFieldName(attr.Name, out var fieldName))
                {
                    // The well-known field name replaces the stored attribute name. The form
                    // lookup is skipped entirely.
                    dataField.FieldName = fieldName;                  

                    if (fieldName == WellKnownDataFieldNames.Profiling.DateTime ||
                        fieldName == WellKnownDataFieldNames.Profiling.StartDate)
                    {
                        // A profiling date that parses is returned as a DateTimeOffset, read as
                        // UTC. A date that does not parse is returned as the raw string.
                        dataField.FieldValue = TryParseDateTime(attr.Value, out var dateTime) ? dateTime : attr.Value;
                    }

                    dataFieldDictionary[fieldName] = dataField;
                    continue;
                }

                // Transformations are required to form data items in order to allow dictation app to understand this data.
                if (formInstanceId.HasValue && getFormControlsLazy.Value.TryGetValue(attr.Name.ToLower(), out var formControlMapping))
                {
                    // Attribute values can come as string or as an array from the rest endpoint
                    var attrValues = attr.Value != null
                        ? attr.Value.Split(new[] { ArrayDelimiter }, StringSplitOptions.RemoveEmptyEntries)
                        : Array.Empty<string>();
                    // Empty segments are dropped by the split. A null value becomes an empty
                    // array, which MapControlValuesToField turns into an empty string or an empty
                    // option list.
                    dataField.FieldValue = MapControlValuesToField(formControlMapping, attrValues, otherFreeTextAttrs);
                    dataFieldDictionary[dataField.FieldName] = dataField;
                    continue;
                }

                // This is not a well-known (non-form) data item, nor could it be mapped to a form/control mapping (freetext),
                // so just default to returning this as a data field
                dataFieldDictionary[dataField.FieldName] = dataField;
            }

            return dataFieldDictionary;
        }

        /// <summary>
        /// Tries to parse the date time value from a custom attribute.
        /// </summary>
        /// <param name="attrValue">The attribute value to transform</param>
        /// <param name="dateTime">The output datetime, or unchanged if the attrValue was not able to be parsed.</param>
        /// <returns>Returns whether datetime conversion was successful.</returns>
        private static bool TryParseDateTime(string attrValue, out DateTimeOffset dateTime)
        {
            return DateTimeOffset.TryParseExact(attrValue, CustomAttributeDateFormats, CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal, out dateTime);
        }

        /// <summary>
        /// Maps control values back to their respective strongly-typed mapping
        /// </summary>
        /// <param name="control"><see cref="DataFieldControlMapping"/></param>
        /// <param name="controlValues">The control value(s)</param>
        /// <param name="otherOptionsAttrs">Supplementary attributes that contain Other Option values.</param>
        /// <returns>An instance of <see cref="object"/> which represents the strongly-typed value</returns>
        private static object MapControlValuesToField(DataFieldControlMapping control, string[] controlValues, List<TaskCustomAttribute> otherOptionsAttrs)
        {
            // Typed controls return after this switch. Only option-style and text controls
            // continue to the option mapping below.
            switch (control.ControlTypes)
            {
                case ControlType.DateTime:
                    {
                        // Only the first stored value is used for a typed control. A DateTime that
                        // does not parse falls back to the raw string or strings.
                        return controlValues.Any() && TryParseDateTime(controlValues[0], out var parsedDateTime)
                            ? (object)parsedDateTime
                            : ToFieldValue(controlValues);
                    }
                case ControlType.Decimal:
                    {
                        // Decimals are parsed and re-emitted with the invariant culture and
                        // returned as a string, not a decimal. For example, "1.50" stays "1.50". A
                        // value that is not a number throws FormatException.
                        return controlValues.Any() ? Convert.ToDecimal(controlValues[0], CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) : ToFieldValue(controlValues);
                    }
                case ControlType.Long:
                    {
                        // Convert.ToInt64 uses the current culture. A value that is not a number,
                        // or that overflows, throws.
                        return controlValues.Any()
                            ? Convert.ToInt64(controlValues[0])
                            : ToFieldValue(controlValues);
                    }
                case ControlType.Boolean:
                    {
                        // Only "True" or "False" is accepted, in any case. Any other text throws
                        // FormatException.
                        return controlValues.Any()
                            ? Convert.ToBoolean(controlValues[0])
                            : ToFieldValue(controlValues);
                    }
            }

            // An OptionButton with no values still goes on and returns an empty array rather than
            // an empty string.
            if (control.ControlOptions == null ||
                (!controlValues.Any() && control.ControlTypes != ControlType.OptionButton))
            {
                return ToFieldValue(controlValues);
            }

            var values = new List<string>();

            foreach (var controlOptionId in controlValues)
            {
                // Stored values are option ids. Each one is mapped back to the option's display
                // value.
                var selectedOption =
                    control.ControlOptions.FirstOrDefault(x => x.Id == controlOptionId);

                // null value indicates that controlOptionId could not be mapped to an actual FormControlOption. This typically indicates
                // that the option is a freetext entry.
                if (selectedOption != null)
                {
                    var optionValue = selectedOption.Value;

                    // Legacy apps use a hardcoded postfix id for identifying the "Other" freetext field in Form Manager. Their
                    // corresponding value is stored in the FormControlOption's value.
                    if (selectedOption.Id.EndsWith(OtherOptionIdPostfix))
                    {
                        var otherValue = otherOptionsAttrs.FirstOrDefault(x => x.Name.Equals(selectedOption.Id, StringComparison.OrdinalIgnoreCase));
                        optionValue = otherValue != null ? otherValue.Value : string.Empty;
                    }

                    values.Add(optionValue);
                }
                else
                {
                    // Radio buttons must always have a value
                    if (control.ControlTypes == ControlType.InlineValuedCheckBox)
                        continue;

                    values.Add(controlOptionId);
                }
            }

            // Single-choice controls return the first value or an empty string. All other controls
            // return an array, even with one value.
            return control.ControlTypes == ControlType.InlineValuedCheckBox ||
                   control.ControlTypes == ControlType.ComboBox
                ? (values.Count > 0 ? values[0] : string.Empty)
                : values.ToArray();
        }

        /// <summary>
        ///     Returns the <see cref="object" /> of the given <see cref="string" /> array
        /// </summary>
        /// <param name="values">The values <see cref="string" /> array</param>
        /// <returns>
        ///     If the values length is 0, then it will return a blank string <see cref="string.Empty" />. If the
        ///     values length is 1, then it will return a string value. Otherwise, return an array of string values.
        /// </returns>
        private static object ToFieldValue(string[] values)
        {
            // For example, [] gives "", ["a"] gives "a", and ["a","b"] gives a copy of the array.
            return values.Length == 0
                ? string.Empty
                : values.Length == 1 ? values[0] : values.ToArray();
        }

        /// <summary>
        ///     Tries to parse the attribute data field value into its legacy equivalent
        /// </summary>
        /// <param name="fieldName">Data field name</param>
        /// <param name="fieldValue">Data field value</param>
        /// <param name="value"><see cref="string" /> attribute value; Value is null if attribute cannot be known</param>
        /// <returns>
        ///     <c>false</c> if the attribute data field value cannot be parsed; Otherwise, <c>true</c> if the attribute data
        ///     field exists.
        /// </returns>
        private static bool TryParseLegacyProfiling(string fieldName, object fieldValue, out string value)
        {
            // The ContainsKey check is case-insensitive, but the switch below is case-sensitive. A
            // differently cased date field falls to the default branch and is not reformatted.
            value = null;
            if (WellKnownDataFields.ContainsKey(fieldName))
            {
                switch (fieldName)
                {
                    case WellKnownDataFieldNames.Profiling.DateTime:
                        // Dates that do not parse are passed through unchanged.
                        value = ParseDateTime(fieldValue.ToString(), LegacyProfilingDateTimeFormat);
                        break;

                    case WellKnownDataFieldNames.Profiling.StartDate:
                        value = ParseDateTime(fieldValue.ToString(), CustomAttributeDateTimeFormat);
                        break;

                    default:
                        // ToString is called on fieldValue, so a null value throws here.
                        value = fieldValue.ToString();
                        break;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Parses <see cref="object"/> value from the data field into distinct <see cref="string"/> values.
        /// </summary>
        /// <param name="fieldValue">The data field object</param>
        /// <param name="parsedValues">Distinct <see cref="string"/> values parsed from the input data field object.</param>
        /// <returns>True if the values are stored as they are, otherwise false if they need a form transformation.</returns>
        private static bool ParseDataFieldObject(object fieldValue, out List<string> parsedValues)
        {
            // Returns true when the value needs no form transformation. Arrays and non-empty
            // strings return false, but still carry their parsed values.
            parsedValues = new List<string>();
            if (fieldValue is JsonElement element)
            {
                switch (element.ValueKind)
                {
                    // Multi Options
                    case JsonValueKind.Array:
                        // Each array element is turned into text with ToString. A string element
                        // gives its raw text, and an object element gives its JSON text.
                        parsedValues.AddRange(element.EnumerateArray().Select(element => element.ToString()));
                        break;

                    case JsonValueKind.Number:
                    case JsonValueKind.True:
                    case JsonValueKind.False:
                        parsedValues.Add(fieldValue.ToString());
                        return true;

                    // Strings or Datetime
                    default:
                        var stringValue = fieldValue.ToString();
                        parsedValues.Add(stringValue);

                        // An empty string has nothing to map to an option, so it is stored as it
                        // is.
                        if (string.IsNullOrEmpty(stringValue)) return true;

                        break;
                }
            }
            else
            {
                // A value that is not JSON is turned into a single string through ToString and
                // still goes through form transformation.
                parsedValues.Add(fieldValue.ToString());
            }

            return false;
        }

        /// <summary>
        /// Transforms form data values based on the list of mapped <see cref="formControls"/>.
        /// </summary>
        /// <param name="formControls">The mapped <see cref="DataFieldControlMapping"/> of all form controls.</param>
        /// <param name="fieldName">The data field name to transform</param>
        /// <param name="fieldValues">The list of data field values to transform</param>
        /// <returns>List of transformed name/value pairs.</returns>
        private static List<(string, string)> TransformFormDataValues(ConcurrentDictionary<string, DataFieldControlMapping> formControls, string fieldName, List<string> fieldValues)
        {
            var transformedValues = new List<(string, string)>();
            var transformedStrValues = new List<string>();
            // When the field is not a form control, its values are simply joined.
            var keyLookupResult = formControls.TryGetValue(fieldName.ToLower(), out var formControlMapping);
            if (keyLookupResult)
            {
                foreach (var fieldValue in fieldValues)
                {
                    if (formControlMapping.ControlTypes == ControlType.DateTime)
                    {
                        // A date-only display mode stores "yyyy/MM/dd". Any other mode, or a
                        // missing one, stores "yyyy/MM/dd HH:mm".
                        var controlProps = formControlMapping.Properties?.FirstOrDefault(x => x.Item1 == DateTimeDisplayModePropertyName);
                        var displayMode = controlProps.HasValue ? controlProps.Value.Item2 : null;
                        var dateTimeFormat =
                            displayMode == DateTimeDisplayModeDateOnly ? CustomAttributeDateFormat : CustomAttributeDateTimeFormat;
                        var parsedDateTime = ParseDateTime(fieldValue, dateTimeFormat);
                        transformedStrValues.Add(parsedDateTime);
                        continue;
                    }
                    
                    if (formControlMapping.ControlOptions != null)
                    {
                        // Options are matched by display value, using ordinal case-sensitive
                        // equality.
                        var selectedOption =
                            formControlMapping.ControlOptions?.FirstOrDefault(x => x.Value == fieldValue);

                        // Option not found or option is a free text value
                        if (selectedOption == null || selectedOption.Id.EndsWith(OtherOptionIdPostfix))
                        {
                            // If no value exists, then option is the other value
                            selectedOption ??=
                                formControlMapping.ControlOptions?.FirstOrDefault(x => x.Id.EndsWith(OtherOptionIdPostfix));

                            // Legacy apps use a hardcoded postfix id for identifying the "Other" freetext field in Form Manager. Their
                            // corresponding value is stored in a separate custom attribute.
                            if (selectedOption?.Id != null)
                            {
                                transformedValues.Add((selectedOption.Id, fieldValue));
                                transformedStrValues.Add(selectedOption.Id);
                            }
                            else
                            {
                                transformedStrValues.Add(fieldValue);
                            }
                        }
                        else
                        {
                            transformedStrValues.Add(selectedOption.Id);
                        }
                    }
                    else
                    {
                        transformedStrValues.Add(fieldValue);
                    }
                }
            }
            else
            {
                transformedStrValues.AddRange(fieldValues);
            }

            // The field's own attribute is always added last, after any "Other" free-text
            // attributes. For example, ["Red","blue"] with no "blue" option gives ids joined by
            // "%|%".
            transformedValues.Add((fieldName, string.Join(ArrayDelimiter, transformedStrValues)));
            return transformedValues;
        }

        /// <summary>
        ///     Parses the given <see cref="dateTimeStr" /> into the specified <see cref="format" />
        /// </summary>
        /// <param name="dateTimeStr">Date time string value</param>
        /// <param name="format">The format to output</param>
        /// <returns>
        ///     The <see cref="string" />.<see cref="DateTime" />.<see cref="DateTime.ToString" /> value of the specified
        ///     <see cref="dateTimeStr" />
        /// </returns>
        private static string ParseDateTime(string dateTimeStr, string format)
        {
            // The value is parsed leniently with the invariant culture, in UTC as TryParseDateTime sends it. If it does
            // not parse, it is returned unchanged rather than throwing.
            return DateTime.TryParse(dateTimeStr, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var dateTime)
                ? dateTime.ToString(format, CultureInfo.InvariantCulture)
                : dateTimeStr;
        }

        /// <summary>
        /// Provides a mapping between custom attribute name and its corresponding control. Retrieves
        /// the form from cache if it exists, otherwise it will be retrieved and cached for future accesses.
        /// </summary>
        /// <param name="formInstanceId">The form instance identifier</param>
        /// <returns>List of all controls mapped by their CustomAttribute.</returns>
        private ConcurrentDictionary<string, DataFieldControlMapping> GetControlsForForm(Guid formInstanceId)
        {
            ConcurrentDictionary<string, DataFieldControlMapping> controls;
            // The whole lookup and fetch runs under one lock, so concurrent first requests fetch a
            // form only once. It also means fetches for different forms are serialized.
            lock (_lock)
            {
                if (_formCache.TryGetValue(formInstanceId, out controls))
                {
                    return controls;
                }

                // Only a single form instance is fetched, that way caching is cheap and scalable.
                // Optimization would be to lazy-load via specific endpoints, but performance penalties
                // outweigh the benefits because this approach will force to fast-forward the state
                // of the lazy-load endpoints.
                var form = _formWorker.RetrieveForm(null, formInstanceId);
                if (form == null)
                {
                    // A missing form is not cached, so the next call will try to fetch it again.
                    return new ConcurrentDictionary<string, DataFieldControlMapping>();
                }

                // Controls from every page, section and container are flattened into one lookup.
                var matches = form.Pages.SelectMany(v => v.Sections.SelectMany(w => w.ControlContainers.SelectMany(x => x.Controls)));

                // We need to transform certain form controls that do not store values of their current "display"
                // value, but rather store an identifier for fetching their value at a later time. These control
                // values need to be transformed, as well as display formats derived from its properties.
                var mappedControls = new ConcurrentDictionary<string, DataFieldControlMapping>();
                foreach (var control in matches)
                {
                    var controlMapping = new DataFieldControlMapping
                    {
                        ControlTypes = (ControlType)control.Type,
                        Properties = control.Properties?.Where(x => !x.Deleted).Select(x => (x.PropertyName, x.Value))
                    };

                    switch (control.Type)
                    {
                        // Only inline valued checkbox, option buttons, and combo box can have options filtered
                        // to see if they're freetext values
                        case (int)ControlType.InlineValuedCheckBox:
                        case (int)ControlType.ComboBox:
                        case (int)ControlType.OptionButton:
                            // Only these types keep their options. Every other type gets null
                            // options and is mapped without option lookup.
                            controlMapping.ControlOptions = control.Options;
                            break;
                    }

                    // Keys are lower-cased attribute names. If two controls share a name, the
                    // first one wins.
                    mappedControls.TryAdd(control.CustomAttributeName.ToLower(), controlMapping);
                }

                _formCache[formInstanceId] = mappedControls;
                return mappedControls;
            }
        }

        /// <summary>
        /// Names of the well-known data fields.
        /// </summary>
        internal static class WellKnownDataFieldNames
        {
            internal static class IManage
            {
                public const string DocumentFolder = "iManage.DocumentFolder";
                public const string Author = "iManage.Author";
                public const string AuthorFullName = "iManage.AuthorFullName";
                public const string DocumentTypeName = "iManage.DocumentTypeName";
                public const string DatabaseName = "iManage.DatabaseName";
                public const string WorkspaceId = "iManage.WorkspaceId";
                public const string DocumentFolderId = "iManage.DocumentFolderId";
            }

            internal static class Profiling
            {
                public const string Client = "Profiling.Client";
                public const string ClientId = "Profiling.ClientId";
                public const string Matter = "Profiling.Matter";
                public const string MatterId = "Profiling.MatterId";
                public const string WorkType = "Profiling.WorkType";
                public const string Location = "Profiling.Location";
                public const string DateTime = "Profiling.DateTime";
                public const string OleDatetime = "Profiling.OleDatetime";
                public const string WorkflowGuid = "Profiling.WorkflowGuid";
                public const string PriorityGuid = "Profiling.PriorityGuid";
                public const string AppointmentId = "Profiling.AppointmentId";
                public const string SessionName = "Profiling.SessionName";
                public const string SessionDate = "Profiling.SessionDate";
                public const string AppointmentTime = "Profiling.AppointmentTime";
                public const string CdsOpaId = "Profiling.CdsOpaId";
                public const string Notes = "Profiling.Notes";
                public const string StartDate = "Profiling.StartDate";
            }
        }
    }
}
