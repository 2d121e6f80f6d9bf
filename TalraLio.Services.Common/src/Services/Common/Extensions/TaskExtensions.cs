/*
 * Extension methods that find, add or update a named custom attribute on a v2 Task. Upsert looks
 * up the first attribute with a matching name. It then overwrites that attribute's value, or it
 * inserts a new attribute and creates the list when the list is null.
 */
using System;
using System.Linq;
using TalraLio.Services.Common.Model;
using TalraLio.Services.Common.Model.v2;
using Task = TalraLio.Services.Common.Model.v2.Task;

namespace TalraLio.Services.Common.Extensions
{
    public static class TaskExtensions
    {
        public static void UpsertCustomAttribute(this Task task, string name, Guid value)
        {
            // The Guid is stored in its default string form: 32 hex digits grouped by hyphens.
            UpsertCustomAttribute(task, name, value.ToString());
        }

        public static void UpsertCustomAttribute(this Task task, string name, string value)
        {
            var attr = GetCustomAttribute(task, name);

            if (attr == null)
            {
                InsertCustomAttribute(task, name, value);
                return;
            }

            attr.AttributeValue = value;
        }

        private static void InsertCustomAttribute(this Task task, string name, string value)
        {
            // The new attribute records the task's Id as it stands at insert time.
            var attr = new CustomAttribute { TaskId = task.Id, AttributeName = name, AttributeValue = value };

            if (task.CustomAttributes == null)
            {
                task.CustomAttributes = new System.Collections.Generic.List<CustomAttribute> { attr };
                return;
            }

            task.CustomAttributes.Add(attr);
        }

        public static CustomAttribute GetCustomAttribute(this Task task, string name)
        {
            var attributes = task.CustomAttributes;

            if (attributes == null)
            {
                return null;
            }

            // Names are compared exactly and case-sensitively; when names repeat, only the first
            // match is returned and therefore updated.
            return attributes.FirstOrDefault(x => x.AttributeName == name);
        }
    }
}
