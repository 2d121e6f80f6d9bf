/*
 * Extension that finds a form control by its source id, going down through one fixed page, section
 * and container chosen by Profiling ids. A missing level gives null.
 */
using TalraLio.Client.API.Model;
using static TalraLio.NetCommon.Forms;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace TalraLio.Module.Tasks.Helpers
{
    internal static class FormHelper
    {
        public static FormControl GetControlFromForm(this Form form, Guid controlId)
        {
            // SingleOrDefault throws if two items share an id at any level.
            return
                form?.Pages?.SingleOrDefault(y => y.Id == Profiling.PageId)?
                    .Sections?.SingleOrDefault(y => y.Id == Profiling.SectionId)?
                    .ControlContainers?.SingleOrDefault(y => y.Id == Profiling.ControlContainerId)?
                    .Controls?.SingleOrDefault(x => x.SourceId == controlId);
        }
    }
}
