/*
 * Identifies a form template by Id and name and holds its CreatedBy Guid.
 */
using TalraLio.Services.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Model
{
    public class FormTemplateRef
    {
        public Guid Id { get; set; }

        public string FormTemplateName { get; set; }

        public Guid CreatedBy { get; set; }
    }
}
