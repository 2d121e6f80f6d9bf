/*
 * Builds the browser addresses for the task web pages by joining a fixed host, a fixed path, the
 * UI culture name and a hash route such as "#/tasks/{id}/edit". The culture is read once when the
 * provider is constructed, and every method after that reuses it.
 */
using System;
using System.Globalization;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Model.Extensions;
using TalraLio.NetCommon;

namespace TalraLio.Module.Tasks.Api
{
    internal sealed class UrlProvider : IUrlProvider
    {
        private const string HostOrigin = "http://local.talralio.com/";
        private const string TaskPath = "Now/";
        private readonly string _culture;

        public UrlProvider()
        {
            // The culture is captured only once, so later changes to CurrentUICulture do not reach
            // URLs from this instance; for "en-US" the list URL ends in "Now/en-US/#/tasks".
            _culture = CultureInfo.CurrentUICulture.Name;
        }

        public string GetTaskCreationUrl(TaskType taskType)
        {
            return $"{HostOrigin}{TaskPath}{_culture}/#/tasks/create?taskType={(int)taskType}";
        }

        public string GetTaskPreviewUrl(Task task)
        {
            // Group tasks use their own "/view/group" route; every other task type shares the
            // plain "/view" route.
            if (task.TaskType == (int)TaskType.GroupTask)
            {
                return $"{HostOrigin}{TaskPath}{_culture}/#/tasks/{task.Id}/view/group";
            }
            else
            {
                return $"{HostOrigin}{TaskPath}{_culture}/#/tasks/{task.Id}/view";
            }
        }

        public string GetTaskListUrl()
        {
            // The literal "Now/" here matches the current TaskPath value, so a change to TaskPath
            // does not reach this URL or the search URL.
            return $"{HostOrigin}Now/{_culture}/#/tasks";
        }

        public string GetTaskSearchUrl()
        {
            return $"{HostOrigin}Now/{_culture}/#/search";
        }

        public string GetTaskEditUrl(Task task, bool splitTask)
        {
            if (task == null)
            {
                throw new ArgumentNullException(nameof(task));
            }

            var id = task.Id;

            // Group tasks return before any merge, triage or split suffix is worked out, so those
            // flags never apply to them.
            if (task.TaskType == (int)TaskType.GroupTask)
            {
                return $"{HostOrigin}{TaskPath}{_culture}/#/tasks/{id}/edit/group";
            }

            bool mergeOperation = task.IsMergeWaiting(splitTask);
            string mergeActionType = mergeOperation ? "/merge" : string.Empty;

            bool triageOperation = task.IsTriage();
            string triageActionType = triageOperation ? "/triage" : string.Empty;

            // The split query is added only when neither suffix applies: splitTask=true on a plain
            // task gives ".../{id}/edit?split=true", a merge-waiting task gives
            // ".../{id}/edit/merge", and merge plus triage gives ".../edit/merge/triage".
            bool singleTaskSplitOperation = splitTask && !triageOperation && !mergeOperation;
            string splitActionType = singleTaskSplitOperation ? "?split=true" : string.Empty;

            return $"{HostOrigin}{TaskPath}{_culture}/#/tasks/{id}/edit{mergeActionType}{triageActionType}{splitActionType}";
        }
    }
}
