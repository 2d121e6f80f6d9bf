using System;
using TalraLio.NetCommon;

namespace TalraLio.Core
{
	/// <summary>
	/// With Flags, TalraLio is 0 and means no flag, so a HasFlag test for it is always true.
	/// </summary>
	[Flags]
	public enum AccountType
	{
		TalraLio = 0,

		Mobile = 1,
	}

	/// <summary>
	/// The numeric values are part of the contract; don't renumber them.
	/// </summary>
	public enum AuthenticateResult
	{
		Authenticated = 0,
		Rejected = 1,
		AccountLocked = 2,
		InvalidGroupMembership = 3,
		InternalError = 4,
		Offline = 5,
		AdConfigurationOnly = 6,
		AccountSuspended = 7,
		AccountCancelled = 8,
		TrialExpired = 9,
		ForcePasswordChange = 10,
		AccountInactive = 11,
		PasswordExpired = 12,
		AccountDisabled = 13,

		// Results the client API (018) names.
		Failed = 14,
		Invalid = 15,
		NotSupported = 16,
		ServiceRestartRequired = 17,
		LicenceAuthenticationFailed = 18,
		ServerPasswordUpdateRequired = 19,
		FailedToConnectToServices = 20,
		UnknownAccessToProject = 21,
		Disabled = AccountDisabled,
		PasswordMustChange = ForcePasswordChange
	}

	public enum AuthenticationType
	{
		TalraLio = 0,
		ActiveDirectory = 1,
		SAMCompatible = 2,
		Telephony = 3,
		Mobile = 4,
		Dict8 = 5,
		Outsourcing = 6,
		Certificate = 7,
		External = 8
	}

	/// <summary>
	/// Members after Notes count up implicitly, so inserting one would shift them; Healthcare is
	/// pinned at 6.
	/// </summary>
	[Serializable]
	public enum AuxiliaryFileType
	{
		Attachment,
		Reference,
		Transcription,
		TranscriptionIdx,
		/// <summary>
		/// Kept so stored values for this type still map to a name and do not shift the members
		/// after it.
		/// </summary>
		[Obsolete("MModal support removed")]
		TranscriptionCda,
		Notes,
		Healthcare = 6,

		// Names the client uses (018 REST task mapping, 066): the transcription's text and
		// index files, and a new draft transcription: the task's transcription, as 066's transcription
		// provider reads it back (IncompleteTranscription).
		TranscribedText = Transcription,
		IndexData = TranscriptionIdx,
		Draft = Transcription,

		// Aux data kinds the client reads (018 replication and mapping). A link is a reference: 018's REST task
		// mapping gives a task's links the type 1, and 066 saves the page's links as 1.
		Link = Reference,
		EditorInkFile = 9,
		Image = 10,
		DatHealthPatientIdentifierRetained = 11,
		DatHealthPatientIdentifierDeleted = 12,

		// 066 transcription provider: the task's transcription and its karaoke audio timing (index) file.
		IncompleteTranscription = Transcription,
		KaraokeAudioFileInfo = TranscriptionIdx
	}

	// AuxiliaryFile.AuxSubType (a byte; 0 when the server sends no sub type): 066 stores a
	// transcription as a rich-edit document.
	public enum AuxiliaryFileSubType : byte
	{
		None = 0,
		RichEditDocument = 1
	}

	public enum AdditionalFeature
	{
		/// <summary>
		/// Explicit values are part of the contract; 1 has no member here.
		/// </summary>
		Unspecified = 0,
		NuanceServerSide = 2,
		NuanceClientSide = 3,
		AppleIPad = 4
	}
}
