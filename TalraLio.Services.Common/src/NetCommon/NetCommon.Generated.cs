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

		// Task types the client names (018 task service and REST task mapping): the REST task
		// service's four types, and the client's names for voice, quick-pick and transcription tasks.
		// A voice task is what the REST service creates as a general task and gives back as a basic one
		// (the REST upload of a recorded dictation, and the cache's voice checks of tasks read back).
		Basic = Dictation,
		Listening = 5,
		GeneralTask = Dictation,
		FormTask = 7,
		Standard = Dictation,
		Quickpick = 8,
		Transcription = 9,
		TRANSTASK = Transcription,
		// 043: the telemetry and task-opened event names (QUERY is the default of a queried task; a task
		// with no task reports Normal) and the draft task type that needs no dictation file.
		Query = 10,
		Marker = 11,
		Normal = 12,
		Draft = 13,
		// 029: the telemetry of a task split (HubTelemetryHelper reports split tasks apart from other types).
		SplitTask = 14,
		// 017 recorder: a voice (dictation) task, and the work-type picker's new task.
		Voice = Dictation,
		DictationTask = Dictation,
		WorkType = 15,
		// 017 AudioControlsViewModel: a speech-recognition (correction) task's selected comment.
		SR = 16,
		// 066 task window: the now (action) and group tasks under their client names, a new dictation
		// task started from audio or from typed text, and the form template user picker's task type.
		NowTask = Now,
		GroupTask = Group,
		DictationAudioTask = Dictation,
		DictationTextTask = 17,
		FormTemplates = 18,
		// 041 task notifications: the icons of voice, action and stencil tasks; a stencil task is a group task (group icon and caption, the task with subtasks).
		VoiceTask = Dictation,
		ActionTask = Now,
		StencilTask = Group,
		// 001 local task service: the voice task another application on this machine asks for.
		VoiceFile = Dictation,
		// 068 healthcare: a new task made from an ambient (listening) session's result: a dictation, whose
		// recorder (066 task window) takes the session's audio and whose create the REST task service takes.
		Ambient = Dictation,
		// 035 pebble: the now (instant) task it creates.
		Instant = Now,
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
		/// <summary>The REST API's role names (036 maps them both ways): SystemAdministrator is SystemAdmin, the others are roles of their own.</summary>
		Users = 128,
		SystemAdministrator = SystemAdmin,
		TaskViewerEditor = 256,
		UserAdministrator = 512,
		Manager = 1024,
		GeneralOffice = 2048,

		/// <summary>Appended for 041 (alerts are offered to supervisors).</summary>
		Supervisor = 4096,

		/// <summary>Appended for 013 (the system tray skips task tracking for virtual agent users).</summary>
		VirtualAgent = 8192,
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
		/// <summary>Search by user name, e-mail, name or full name (036 maps them to the REST API's search types).</summary>
		Username = 4,
		Email = 5,
		Name = 6,
		FullName = 7,
		// 018 UserWorker: who may be chosen as author or as transcriptionist of a task.
		Authors = 8,
		Transcriptionists = 9,
		// 024 user search strategies (FormTemplate is FormTemplates).
		FormTemplate = FormTemplates,
		Secretary = 10,
		All = 11,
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

		/// <summary>Appended for 041 (user Type flags it tests).</summary>
		Alerter = 128,

		WorkerCreator = 256,

		// 066 GetUsersHandler: the user types the REST users query filters on, sent by name
		// (with Service) as in the Org API's UserType.
		Full = 512,
		Boss = 1024,
		Profnet = 2048,
		// 035 pebble: no type flag; the flag of users working as authors (may create tasks offline);
		// the flag of a generic (shared) login, for which the last requested-by author may be kept.
		None = OldADUser,
		AuthorMode = 4096,
		Generic = 8192,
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

		// 018 TaskService: a work type offered for quick pick. No other name stands for Voice or Now: the name
		// is what the work type queries' filters send (usage eq 'Voice').
		Quickpick = 4,
	}

	#endregion Enums
}
