using System;
using TalraLio.Client.Models;
using BHTask = TalraLio.Client.API.Model.Task;

namespace TalraLio.Client.Infrastructure.Helpers
{
    public interface ISplitImportHelper
    {
        /// <summary>
        /// Converts a split file to SELMERIA
        /// </summary>
        BHTask ConvertSplitToSelmeria(Guid splitTaskId, string filePath, Guid? originalAuthor);

        /// <summary>
        /// Builds a function that extracts the wav from the provided task's SELMERIA using a password
        /// </summary>
        Func<string, bool> BuildExtractWavFromSelmeriaWithPasswordFunc(ITaskViewModel task, string sourcePath, string exportPath);
    }
}
