/*
 * Groups the parts of a profile form: the lists of additional field sections, plus single fields
 * for priorities, workflow, worktype and author.
 */
using System.Collections.Generic;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.ViewModels;

namespace TalraLio.Client.Forms.Model
{
    public class ProfileForm
    {
        /// <summary>
        /// Each entry is a section view model holding extra fields, kept apart from the named
        /// fields below.
        /// </summary>
        public IList<SectionViewModel> AdditionalFields { get; set; }
        public IFormField PrioritiesField { get; set; }
        public IFormField WorkflowField { get; set; }
        public IFormField WorktypeField { get; set; }
        public IFormField AuthorField { get; set; }
    }
}
