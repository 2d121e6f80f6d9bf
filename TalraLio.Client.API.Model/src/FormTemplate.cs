/*
 * Adds form, instance, author and work type Guids and a string attribute map to a template
 * reference, and offers Empty as a blank default.
 */
using TalraLio.Services.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.ServiceModel;
using System.Xml.Serialization;

namespace TalraLio.Client.API.Model
{
    public class FormTemplate : FormTemplateRef
    {
        public Guid FormId { get; set; }

        public Guid FormInstanceId { get; set; }

        public Guid AuthorId { get; set; }

        public Guid WorkTypeId { get; set; }

        public IDictionary<string, string> FormTemplateAttributes { get; set; }

        /// <summary>
        /// One instance shared by every reader, with Guid.Empty ids, an empty name and an empty
        /// attribute dictionary; FormId is not set, so it keeps its default, which is also
        /// Guid.Empty.
        /// </summary>
        public static FormTemplate Empty = new FormTemplate()
        {
            Id = Guid.Empty,
            FormTemplateAttributes = new Dictionary<string, string>(),
            FormTemplateName = string.Empty,
            FormInstanceId = Guid.Empty,
            AuthorId = Guid.Empty,
            WorkTypeId = Guid.Empty,
            CreatedBy = Guid.Empty,
        };
    }
}
