/*
 * Builds the final name-to-value map used for template replacement. It copies the formatted
 * attributes into a case-insensitive dictionary and adds task fields plus the author's details,
 * which it looks up through the session's user service. It then strips the "field_" prefix from
 * every key. Template placeholders therefore use names such as "patientdob" rather than
 * "field_patientdob".
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;

namespace TalraLio.Module.Tasks.Helpers.DocumentGenerator
{
    internal class DocumentPropertyBuilder : IDocumentPropertyBuilder
    {
        private const string FieldPrefix = "field_";
        private readonly IUserService _userService;

        public DocumentPropertyBuilder(ISession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            _userService = session.GetService<IUserService>();
        }

        /// <summary>
        /// Task keys are written after the attributes are copied, so any attribute already named
        /// "taskid" or "taskauthordisplayname" is overwritten.
        /// </summary>
        public async Task<IDictionary<string, string>>BuildDocumentProperties(Models.Task task, IDictionary<string, string> formattedAttributes)
        {
            var allTaskAttributes = new Dictionary<string, string>(formattedAttributes, StringComparer.OrdinalIgnoreCase);
            await AddTaskAttributes(task, allTaskAttributes);

            return RemoveFieldPrefix(allTaskAttributes);
        }

        private async Task AddTaskAttributes(Models.Task task, IDictionary<string, string> allTaskAttributes)
        {
            allTaskAttributes["taskid"] = task.TaskReference;
            allTaskAttributes["taskworktype"] = task.WorkTypeId.ToString();

            // When the author cannot be found, every author property becomes an empty string, so
            // placeholders are cleared instead of being left unreplaced.
            var author = await _userService.GetUserByIdAsync(task.Author);

            allTaskAttributes["taskauthordisplayname"] = author != null ? author.DisplayName : string.Empty;
            allTaskAttributes["taskauthordepartment"] = author != null ? author.DepartmentName : string.Empty;
            allTaskAttributes["taskauthorjobtitle"] = author != null ? author.JobTitle : string.Empty;
            allTaskAttributes["taskauthorfirstname"] = author != null ? author.FirstName : string.Empty;
            allTaskAttributes["taskauthorlastname"] = author != null ? author.LastName : string.Empty;
        }

        /// <summary>
        /// The prefix match ignores case: "FIELD_PatientDob" becomes "PatientDob". Keys that reduce
        /// to the same name, such as "field_taskid" and "taskid", collapse into one entry, and the
        /// one enumerated later wins.
        /// </summary>
        private static IDictionary<string, string> RemoveFieldPrefix(IDictionary<string, string> attributes)
        {
            var newDictionary = new Dictionary<string, string>(attributes.Count, StringComparer.OrdinalIgnoreCase);
            foreach (var kv in attributes)
            {
                var key = kv.Key.StartsWith(FieldPrefix, StringComparison.OrdinalIgnoreCase)
                    ? kv.Key.Substring(FieldPrefix.Length)
                    : kv.Key;

                newDictionary[key] = kv.Value;
            }
            return newDictionary;
        }
    }
}
