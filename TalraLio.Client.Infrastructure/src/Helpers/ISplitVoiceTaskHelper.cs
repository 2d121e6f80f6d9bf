/*
 * Settings for splitting a voice task: part count and overlap, each with a default and an option
 * list, plus the task, target folder, a readiness flag and an in-progress flag. It extends the
 * action helper with a task view model check.
 */
using System.Collections.Generic;
using TalraLio.Client.API.Model;
using TalraLio.Client.Infrastructure.Helpers.ActionHelpers;
using TalraLio.Client.Models;

namespace TalraLio.Client.Infrastructure.Helpers
{
    public interface ISplitVoiceTaskHelper : IActionHelper
    {
        int DefaultNumberOfParts { get; }
        int DefaultOverlap { get; }
        int NumberOfParts { get; set; }
        IEnumerable<int> NumberOfPartsOptions { get; }
        int Overlap { get; set; }
        IEnumerable<int> OverlapOptions { get; }
        ITaskViewModel TaskToSplit { get; }
        Folder SelectedFolder { get; set; }
        bool OkToClick { get; }

        bool VerifyTaskViewModel(ITaskViewModel taskViewModel);

        bool CurrentlySplitting { get; set; }
    }
}
