/*
 * Maps three special control types, ExternalId, AttachmentPages and CategoryList, to designer
 * metadata. GetFieldTag gives the backend profile field name, and GetFieldControlType gives the
 * view type placed on the designer surface. Both methods test the same types in the same order, so
 * a new special type needs a branch in each. Any other type gets an empty tag and a null view
 * type, and a null field throws InvalidOperationException rather than ArgumentNullException.
 */
using System;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.Model;
using TalraLio.Client.Forms.View.DesignerView;
using static TalraLio.NetCommon.Forms;

namespace TalraLio.Client.Forms.Helpers
{
    public static class FieldMapper
    {
        /// <summary>
        /// Field name used to map designer field to a backend profile field
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public static string GetFieldTag(IFormField field)
        {
            if (field == null)
                throw new InvalidOperationException();

            if (field.Type == ControlType.ExternalId)
            {
                return "_externalIdProfile";
            }
            else if (field.Type == ControlType.AttachmentPages)
            {
                return "_attachmentPageCountProfile";
            }
            else if (field.Type == ControlType.CategoryList)
            {
                return "_clientMatterProfile";
            }
            else
            {
                // Other control types get an empty string rather than null, so the tag returned is
                // never null.
                return string.Empty;
            }
        }

        /// <summary>
        /// Type of the control/view associated with a form field when adding to the designer surface.
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public static Type GetFieldControlType(IFormField field)
        {
            if (field == null)
                throw new InvalidOperationException();

            if (field.Type == ControlType.ExternalId)
            {
                return typeof(ExternalIdField);
            }
            else if (field.Type == ControlType.AttachmentPages)
            {
                return typeof(AttachmentPageCountField);
            }
            else if (field.Type == ControlType.CategoryList)
            {
                return typeof(SearchProfilingFieldDesignerView);
            }
            else
            {
                // Null here means the field has no special designer view.
                return null;
            }
        }
    }
}
