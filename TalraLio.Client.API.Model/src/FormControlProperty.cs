/*
 * Holds one named string value for a form control, with FormControlId carrying that control's
 * Guid.
 */
using TalraLio.Services.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Model
{
    public class FormControlProperty
    {
        public Guid Id { get; set; }

        public Guid FormControlId { get; set; }

        public string PropertyName { get; set; }

        public string Value { get; set; }
    }
}
