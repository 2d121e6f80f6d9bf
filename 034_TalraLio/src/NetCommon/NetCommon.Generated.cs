using System;
using System.ComponentModel.DataAnnotations;

namespace TalraLio.NetCommon
{
	#region Enums

	/// <summary/>
	public enum TaskType
	{
		/// <summary/>
		Unspecified = 0,

		/// <summary/>
		Dictation = 1,

		/// <summary/>
		Now = 2,

		/// <summary/>
		Group = 3,
	}

	/// <summary/>
	public enum TranscriptionJobType
	{
		/// <summary/>
		Correction = 0,

		/// <summary/>
		Transcription = 1,
	}

	/// <summary/>
	[Flags]
	public enum UserRole
	{
		/// <summary/>
		Undefined = 0,

		/// <summary/>
		FeeEarner = 1,

		/// <summary/>
		Secretary = 2,

		/// <summary/>
		WorkAdmin = 4,

		/// <summary/>
		CompanyAdmin = 8,

		/// <summary/>
		SystemAdmin = 16,

		/// <summary/>
		ServiceUser = 32,

		/// <summary/>
		Clinician = 64,

		/// <summary>Same value as Undefined (name used by 018).</summary>
		None = Undefined,

		/// <summary>Same value as FeeEarner: the "Author" role claim (014, 018).</summary>
		Author = FeeEarner,

		/// <summary>Same value as Secretary: the "Assistant" role claim (014, 018).</summary>
		Assistant = Secretary,
	}

	/// <summary/>
	public enum UserSearchType
	{
		/// <summary/>
		Now = 0,

		/// <summary/>
		ImportVoiceTasks = 1,

		/// <summary/>
		EditUserRelationships = 2,

		/// <summary/>
		FormTemplates = 3,
	}

	/// <summary/>
	public enum UserType
	{
		/// <summary/>
		OldADUser = 0,

		/// <summary/>
		StandardUser = 2,

		/// <summary/>
		AdminUser = 4,

		/// <summary/>
		SystemUser = 8,

		/// <summary/>
		Server = 16,

		/// <summary/>
		Service = 32,

		/// <summary/>
		ExternalUser = 64,
	}

	/// <summary/>
	[Flags]
	public enum WorkTypeUsage
	{
		/// <summary/>
		None = 0,

		/// <summary/>
		Voice = 1,

		/// <summary/>
		Now = 2,
	}

	#endregion Enums
}
