using System;
using System.ComponentModel.DataAnnotations;

namespace TalraLio.Services.Common.Configuration
{
	#region Enums

	/// <summary/>
	public enum Authentication
	{
		/// <summary/>
		UserName = 0,

		/// <summary/>
		ActiveDirectory = 1,

		/// <summary/>
		Certificate = 2,
	}

	#endregion Enums
}

namespace TalraLio.Services.Common.Enums
{
	#region Enums

	/// <summary/>
	public enum ObjectType
	{
		/// <summary/>
		Users = 0,
	}

	/// <summary/>
	public enum OutsourceTaskState
	{
		/// <summary/>
		NotApplicable = 0,

		/// <summary/>
		Pending = 1,

		/// <summary/>
		Downloaded = 2,

		/// <summary/>
		Failed = 3,

		/// <summary/>
		Finalised = 4,

		/// <summary/>
		PendingSubmission = 5,

		/// <summary/>
		Deleted = 6,
	}

	/// <summary/>
	public enum RelationshipType
	{
		/// <summary/>
		Related = 0,
	}

	/// <summary/>
	public enum ServiceType
	{
		/// <summary>
		/// Values are persisted or sent by number, so removing this member or renumbering the
		/// others would change what stored values mean.
		/// </summary>
		[Obsolete("No longer in use")]
		/// <summary/>
		TimeCaptureSync = 0,

		/// <summary/>
		EmailNotificationService = 2,

		/// <summary/>
		EmailService = 3,

		/// <summary/>
		FileService = 4,

		/// <summary/>
		EmailExchangeService = 5,

		/// <summary/>
		SessionImportService = 6,

		/// <summary/>
		SpeechKitAddin = 7,

		/// <summary/>
		SmartRouterService = 8,

		/// <summary/>
		Housekeeping = 9,

		/// <summary/>
		PriorityEscalation = 10
	}

	/// <summary/>
	public enum SpeechRecognitionEngineType
	{
		/// <summary/>
		Nuance = 1,

		/// <summary>
		/// Nuance is 1 and this is 2, so zero is no engine; an uninitialised value matches neither
		/// member.
		/// </summary>
		AzureAISpeech = 2
	}

	/// <summary/>
	[Flags]
	public enum TaskSearchMask
	{
		/// <summary/>
		Undefined = 0,

		/// <summary/>
		StepType = 1,

		/// <summary/>
		StateType = 2,

		/// <summary/>
		ExternalReference = 4,

		/// <summary/>
		LockedByMe = 8,
	}

	#endregion Enums
}
