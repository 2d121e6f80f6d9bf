/*
 * Copies task attributes into a new dictionary, keeping their original keys. It reformats three
 * date attributes to day/month/year, and appends the transcript marker entry that
 * DocumentGenerator later uses to locate where the transcript goes.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Module.Tasks.Helpers.DocumentGenerator
{
    internal class DocumentPropertyFormatter : IDocumentPropertyFormatter
    {
        // Note: All field names must be lower-case.
        private const string Field_Patientdob = "field_patientdob";
        private const string Field_Patientaddressvalidityeffectivedate = "field_patientaddressvalidityeffectivedate";
        private const string Field_Patientaddressvalidityexpirationdate = "field_patientaddressvalidityexpirationdate";
        internal const string Field_TranscriptData = "field_tasktranscriptdata";

        public Dictionary<string, string> FormatProperties(IDictionary<string, string> docProperties)
        {
            var result = new Dictionary<string, string>();
            foreach (var kv in docProperties)
            {
                // Only the comparison is lower-cased; the stored key keeps its original casing.
                switch (kv.Key.ToLowerInvariant())
                {
                    case Field_Patientdob:
                    case Field_Patientaddressvalidityeffectivedate:
                    case Field_Patientaddressvalidityexpirationdate:
                        // DateTime.TryParse uses the current culture. A parsable "2001-03-05"
                        // becomes "05/03/2001", while an unparsable value is passed through
                        // unchanged.
                        if (DateTime.TryParse(kv.Value, out var date))
                        {
                            result[kv.Key] = date.ToString("dd/MM/yyyy");
                        }
                        else
                        {
                            result[kv.Key] = kv.Value;
                        }
                        break;
                    default:
                        result[kv.Key] = kv.Value;
                        break;
                }
            }
            // Added last, so it overrides any incoming attribute with that key. The value equals
            // the key, so the placeholder "tasktranscriptdata" is filled with the marker text
            // "field_tasktranscriptdata".
            result[Field_TranscriptData] = Field_TranscriptData;
            return result;
        }
    }
}
