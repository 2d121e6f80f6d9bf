/*
 * Copies a form's identity, lock and version fields onto another Form instance, overwriting the
 * target's values in place.
 */
using System;
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Data.Extensions
{
    public static class FormExtensions
    {
        public static void CopyTo(this Form form, Form target)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (form == null)
            {
                throw new ArgumentNullException(nameof(form));
            }

            // Only these seven properties are copied, and any other state on the target is left as
            // it was.
            target.Id = form.Id;
            target.InstanceId = form.InstanceId;
            target.FormName = form.FormName;
            target.Deleted = form.Deleted;
            target.LockedBy = form.LockedBy;
            target.LockedByName = form.LockedByName;
            target.Version = form.Version;
        }
    }
}
