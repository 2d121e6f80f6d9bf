using System;
using System.Collections.Generic;
using System.Linq;

using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Data.Extensions
{
    public static class TaskExtensions
    {
		/// <summary>
		/// Removes any problem characters (including ANSI control characters) from the task, except for \r, \n, and \t
		/// </summary>
		/// <param name="task">The accessible properties of which will be checked for problematic characters</param>
		/// <returns>A <see cref="Task"/> model, the properties of which have all been cleansed of offending characters</returns>
		public static Task Cleanse(this Task task)
		{
			// Tab, line feed and carriage return survive so that multi-line text keeps its layout;
			// every other char.IsControl character is dropped.
			var charactersToKeep = new List<char> { '\t', '\n', '\r' };
			if (string.IsNullOrEmpty(task.Title) == false)
			{
				// A null or empty title is left as it is. The filter only removes characters, so
				// the result is never longer than the input.
				task.Title = new string(task.Title.Where(c => !char.IsControl(c) || charactersToKeep.Contains(c)).ToArray());
			}
			// This loop throws if CustomAttributes is null. Null entries and null values are
			// skipped and stay unchanged.
			foreach (var attribute in task.CustomAttributes)
			{
				if (attribute?.Value != null)
				{
					attribute.Value = new string(attribute.Value.Where(c => !char.IsControl(c) || charactersToKeep.Contains(c)).ToArray());
				}
			}
			return task;
		}
	}
}
