/*
 * Pairs a field id with an array of string values; both stay unset until assigned.
 */
using TalraLio.Services.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Model
{
    public class FormFieldCondition
    {
        public string FieldId { get; set; }
        public string[] Value { get; set; }
    }
}
