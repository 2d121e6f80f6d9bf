using TalraLio.Client.API.Data.Model;
using System;

namespace TalraLio.Client.API.Data.Extensions
{
	public static class TaskFileExtensions
	{
		/// <summary>
		/// Checks whether the task file is an Audio type
		/// </summary>
		/// <param name="taskFile">The task file to check</param>
		/// <returns><see langword="true" /> if <paramref name="taskFile" /> is an audio file, otherwise <see langword="false" /></returns>
		public static bool IsAudioFile(this TaskFile taskFile) => taskFile.Type == TaskFileTypes.Audio;

		/// <summary>
		/// Checks whether the task file is an auxilary file of the reference type
		/// </summary>
		/// <param name="taskFile">The task file to check</param>
		/// <returns><see langword="true" /> if <paramref name="taskFile" /> is an auxilary reference file, otherwise <see langword="false" /></returns>
		public static bool IsReferenceAuxFile(this TaskFile taskFile) => taskFile.Type == TaskFileTypes.AuxiliaryFile
			&& taskFile.AuxFileData != null && taskFile.AuxFileData.Type is AuxilaryTaskFileTypes.Reference;

		/// <summary>
		/// Checks whether the task file is an auxilary file of any type other than reference; i.e. an "attached" file
		/// </summary>
		/// <param name="taskFile">The task file to check</param>
		/// <returns><see langword="true" /> if <paramref name="taskFile" /> is an auxilary attached file, otherwise <see langword="false" /></returns>
		public static bool IsAttachedAuxFile(this TaskFile taskFile) => taskFile.Type == TaskFileTypes.AuxiliaryFile
			&& taskFile.AuxFileData != null && taskFile.AuxFileData.Type is not AuxilaryTaskFileTypes.Reference;

		/// <summary>
		/// Checks whether the task file is an auxilary file of type transcription
		/// </summary>
		/// <param name="taskFile">The task file to check</param>
		/// <returns><see langword="true" /> if <paramref name="taskFile" /> is an auxilary transcription file, otherwise <see langword="false" /></returns>
		public static bool IsTranscriptionAuxFile(this TaskFile taskFile) => taskFile.Type == TaskFileTypes.AuxiliaryFile
			&& taskFile.AuxFileData != null && taskFile.AuxFileData.Type is AuxilaryTaskFileTypes.Transcription;

		/// <summary>
		/// Checks whether the task file is an auxilary file of type healthcare
		/// </summary>
		/// <param name="taskFile">The task file to check</param>
		/// <returns><see langword="true" /> if <paramref name="taskFile" /> is an auxilary healthcare file, otherwise <see langword="false" /></returns>
		public static bool IsHealthcareAuxFile(this TaskFile taskFile) => taskFile.Type == TaskFileTypes.AuxiliaryFile
			&& taskFile.AuxFileData != null && taskFile.AuxFileData.Type is AuxilaryTaskFileTypes.Healthcare;
	}
}
