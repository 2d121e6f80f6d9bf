/*
 * Shapes the document JSON is deserialized into. The formatter reads only Sections, and from each
 * section only Name and Text. The other properties are filled from the JSON but are not used
 * there.
 */
using System;
using System.Collections.Generic;

namespace Talralio.Client.Module.Healthcare.Models
{
    public class AmbientCortiDocument
    {
        public Guid Id {get; set;}
        public string Name {get; set;}
        public string TemplateRef {get; set;}
        public bool IsStream {get; set;}
        public List<Section> Sections {get; set;}
        public DateTime CreatedAt {get; set;}
        public DateTime UpdatedAt {get; set;}
        public string OutputLanguage {get; set;}
        public UsageInfo UsageInfo {get; set;}
    }
    public class Section
    {
        public string Key {get; set;}
        public string Name {get; set;}
        public string Text {get; set;}
        /// <summary>
        /// Sort is not applied when rendering; sections keep their JSON array order.
        /// </summary>
        public int Sort {get; set;}
        public DateTime CreatedAt {get; set;}
        public DateTime UpdatedAt {get; set;}
    }
    public class UsageInfo
    {
        public double CreditsConsumed {get; set;}
    }
}
