/*
 * Fixed GUIDs and a few integer codes, grouped by kind in nested classes, give other code one
 * shared set of ids to compare against stored rows. Each GUID is parsed from its text once, when
 * its class first initializes, and a malformed string would throw a TypeInitializationException at
 * that first access. DictationState.SystemStates (all twelve DictationState GUIDs),
 * Priorities.DefaultPriorities and Columns.NameMapping read fields declared above them, so C#'s
 * textual initialization order is what keeps them filled. WorkflowStepTypes and OptionTypes
 * classify a GUID by comparing it with their own fields, and the int codes at the end are consts
 * copied into callers at compile time.
 */
namespace TalraLio.NetCommon
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// These guids exist in TalraLio.NetDBDeploy DataProvider/tableXXXXXX.sql files, and should be synced
    /// </summary>
    public class PelriRo
    {
        /// <summary>
        /// State Self Referencing Table GUID
        /// </summary>
        public static readonly Guid State = new Guid("{34A1CA56-2979-4010-B1AF-DAABCF769114}");

        /// <summary>
        /// Priority Self Referencing Table GUID
        /// </summary>
        public static readonly Guid Priority = new Guid("{D8DF8911-92DD-4C47-A347-E96BCDA94175}");

        /// <summary>
        /// GUID of the Department that all Users are added to
        /// </summary>
        public static readonly Guid AllDepartments = new Guid("{3AE6769C-323A-47DD-8385-C42529102AF3}");

        /// <summary>
        /// GUID of the Group that all Users are added to
        /// </summary>
        public static readonly Guid AllUsers = new Guid("{528589FA-EB75-4189-BC5D-F21DC042F62F}");

		/// <summary>
		/// GUID of the Personal Folder for every user
		/// </summary>        
        [Obsolete("use the Icons.PersonalFolder Guid in this class instead", false)]
        public static readonly string SymbolicPersonalFolder  = "9D46A078-4AD4-4C67-8DA2-9E8D0CB62ACD";

        /// <summary>
        /// GUID of the Text ID of the Transcription step
        /// </summary>
        public static readonly Guid TranscriptionTextId = new Guid("{91ACE519-C9CA-4DC2-B58C-A16F3031E5F2}");

		/// <summary>
		/// GUID of the saved Folder Structure from when the Task Folder objects query was last used. 
		/// Can re-use later without having to re-generate 
		/// Shared between BHTaskFolders and BHFolder queries
		/// </summary>
		public static readonly Guid TaskFolderObjectsQuery = new Guid("{FDBC8D71-B51E-465c-9C8D-F6CDA4E3F10A}");

		/// <summary>
		/// Application Guid: NowClient
		/// </summary>
		public static readonly Guid ApplicationMutex = new Guid("{283EB231-451D-11d5-80FB-0001029CEFFB}");

		/// <summary>
		/// Each WindowPositioning field is a static readonly GUID, fixed once the class
		/// initializes; the Now and Hub prefixes group the keys by name only, since no code here
		/// links one key to another.
		/// </summary>
		public class WindowPositioning
		{
			public static readonly Guid NowLogin = new Guid("{A57E1DF0-BC27-494B-91F6-E0857F6715B0}");
			public static readonly Guid NowPebble = new Guid("{54D40CAE-8FC3-466D-BC04-EB5D8D49DEDE}");
			public static readonly Guid NowTaskCreation = new Guid("{61E5B0FE-A52B-4A2A-B662-D03E0F38BE94}");
			public static readonly Guid NowWindow = new Guid("{D5C98678-0CEA-44A8-A960-155CE98EBA42}");
            public static readonly Guid HubWindow = new Guid("{E1E3202C-C478-43B0-900A-5AA3F0AEDE0D}");
            public static readonly Guid HubRecorder = new Guid("{4053BB78-D583-42E4-AAAB-F08FC86E3D38}");
            public static readonly Guid HubRecorderProofread = new Guid("{1416D29A-14C8-40AE-AF73-DF05323EC3A3}");
            public static readonly Guid HubRecorderMini = new Guid("{7881D454-1367-461E-9361-E2D663922759}");
        }

		/// <summary>
		/// These state GUIDs are shared with database rows, as the summary on PelriRo describes. A
		/// value changed here and not in the database will no longer match stored tasks.
		/// </summary>
		public class DictationState
		{
			/// <summary>
			/// Status: Unsent dictation. it is invisible to workers.
			/// </summary>
			public static readonly Guid Draft = new Guid("{2A64C393-FDBB-4F69-AEA0-22D28970AE52}");
			/// <summary>
			/// Status: Sending dictation
			/// </summary>
			public static readonly Guid Send = new Guid("{6F1D90E9-838D-4891-8982-597F1AD97790}");
			/// <summary>
			/// Status: Finished sending dictation
			/// </summary>
			public static readonly Guid Sent = new Guid("{8EDCC8A6-287F-4D04-87C4-0946179A9810}");
			/// <summary>
			/// Status: Dictation to split.  Awaiting split in the division. Work type Profiling.
			/// </summary>
			public static readonly Guid AwaitingSplit = new Guid("{9F5DE407-24A2-418A-B24F-EACFD4DCF137}");
            /// <summary>
            /// Status: Dictation could not be split by Workflow
            /// </summary>
            public static readonly Guid FailedSplit = new Guid("{F074ADAF-A660-4DE2-AD1E-E3F714639A57}");
            /// <summary>
            /// Status: Dictation in splitting stage. Usually super-quick and invisible to the workers.
            /// </summary>
            public static readonly Guid Split = new Guid("{6BCF01B7-AEFF-469C-B4D1-677B01767486}");
			/// <summary>
			/// Status: Dictation ready to be released. Awaiting admin release for pending mode dictation, will go into [Pending] otherwise.
			/// </summary>
			public static readonly Guid Pending = new Guid("{D2DE4F09-128C-4317-A2FB-0B19FDAD8DA3}");
			/// <summary>
			/// Status: Dictation is being worked on.
			/// </summary>
			public static readonly Guid InProgress = new Guid("{1A9E7C6A-1B90-446C-9259-6BD6D7C08925}");
			/// <summary>
			/// Status: Deprecated status. Once dictation is complete, its location becomes the Completed folder. Archived dictation will then take on the [Archived] state.
			/// </summary>
			public static readonly Guid Complete = new Guid("{AC3D306B-4B28-4E14-8A8C-4113D94ADCD5}");
			/// <summary>
			/// Status: Dictation has been closed and is hidden to users other than admin. It is also missing from the Completed and Deleted folders.
			/// </summary>
			public static readonly Guid Deleted = new Guid("{8F2DB7EC-6B9B-4D54-86BC-23140AE55808}");
			/// <summary>
			/// Status: Archived dictation
			/// </summary>
			public static readonly Guid Archived = new Guid("{94B11655-1230-49C9-97B2-79C0307D3B6D}");
			/// <summary>
			/// Status: Dictation has been merged into other. Dictation affected by this mode will not be selectable and will no longer have any workflow serviceing on it. Also, [Deleted] items are not visible to users other than admin.
			/// </summary>
			public static readonly Guid Merged = new Guid("{74C01143-EE13-4BC4-8916-3ACA2BA4240A}");

            /// <summary>
            /// A list of all the "system" created states
            /// </summary>
            public static List<Guid> SystemStates = new List<Guid>()
            {
                Draft, Send, Sent, AwaitingSplit, FailedSplit, Split, Pending, InProgress, Complete, Deleted, Archived, Merged
            };
		}
		/// <summary>
		/// Priorities keeps its four GUIDs and, below them, DefaultPriorities, an array of the same
		/// four in Low, Normal, High, DueBy order. Static initializers run in textual order, so the
		/// array must stay below the fields it reads, or it would be filled before they are set.
		/// </summary>
		public class Priorities
		{
			//System Created GUIDs
			public static readonly Guid Low = new Guid("{75C520EA-DAB4-4DCA-9E47-CB2A0D2D2D81}");
			public static readonly Guid Normal = new Guid("{40C49FD7-8A6D-4918-8EF0-24927FD5BBDE}");
			public static readonly Guid High = new Guid("{CA72FE7E-69D7-4D39-87CD-4CCD9BB910FC}");
			/// <summary>
			/// In DefaultPriorities, index 0 is Low, 1 is Normal, 2 is High and 3 is DueBy, so
			/// inserting a new priority into the array between existing ones shifts every later
			/// index.
			/// </summary>
			public static readonly Guid DueBy = new Guid("{9CDA03B3-18B4-4FAD-B86A-247D5AC4165D}");

            //Collection of the above
			public static readonly Guid[] DefaultPriorities = new Guid[] { Low, Normal, High, DueBy };
		}

		/// <summary>
		/// Unique IDs for the groups that get created in each User Guid
		/// </summary>
		public class Groups
		{
            /// <summary>
            /// AllSecs, AllFes, AllClinicians and AllUsers are distinct group GUIDs;
            /// GroupMembershipRights reuses some of these names for separate values.
            /// </summary>
            public static readonly Guid AllSecs = new Guid("{79807F5E-0302-4B7F-B062-DE4ECC060D2C}");
            public static readonly Guid AllFes = new Guid("{8DBC8B07-F1BE-4D34-8EAC-2E7CB8126913}");
			public static readonly Guid AllClinicians = new Guid("{46694517-C9D1-47F8-9D70-B6A4833C2A15}");
			/// <summary>
			/// Inside Groups the simple name AllUsers resolves to this field, not to
			/// PelriRo.AllUsers or GroupMembershipRights.AllUsers, which hold different values, so
			/// code outside must qualify the name to pick the right one.
			/// </summary>
			public static readonly Guid AllUsers = new Guid("{C5A669C6-BB91-47B8-AB11-A44961BBC2FD}");
			/// <summary>
			/// AllDepAdmins holds the same value as AllWorkAdmins below, so a comparison with
			/// either matches the same stored group, and changing one without the other would make
			/// two names that now compare equal stop doing so.
			/// </summary>
			public readonly static Guid AllDepAdmins = new Guid("{4C5E71B8-E2D0-445D-9A3A-19E6580845B3}");
			public readonly static Guid ReportAdmins = new Guid("{A74DD5C4-C423-45AD-962F-D5324C6951B2}");
			/// <summary>
			/// Members: SC > Administrators
			/// </summary>
			public readonly static Guid SystemAdmins = new Guid("{7F8E6194-C552-4D1A-A5BB-1DCF3B0B60E3}");
			public readonly static Guid AllAdmins = new Guid("{97C173AE-2630-4E60-A353-1E517B7A95D1}");
			/// <summary>
			/// This group is also called "DeptAdmins" in the UI
			/// </summary>
			public readonly static Guid AllWorkAdmins = new Guid("{4C5E71B8-E2D0-445D-9A3A-19E6580845B3}");
			public readonly static Guid CompanyAdmins = new Guid("{8FC62F39-E422-4C40-BDA4-5095F8FAE07A}");


            /// <summary>
            /// Special nests inside Groups, so callers reach these through PelriRo.Groups.Special;
            /// its two author groups are plain static readonly GUIDs like the groups above, kept
            /// apart only by nesting.
            /// </summary>
            public class Special
            {
                /// <summary>
                /// Group for SR Authors
                /// </summary>
                public readonly static Guid SpeechRecognitionAuthors = new Guid("{36F25349-8874-45F2-863C-62B07BD9A01B}");
                /// <summary>
                /// Group for Volt Authors
                /// </summary>
                public readonly static Guid Dict8Authors = new Guid("{B7C60F8D-C05F-4AFA-BEB9-2ED8DFC35E68}");
            }
		}

		/// <summary>
		/// Folders holds folder GUIDs. Several names here also appear in DictationState, Icons or
		/// Users with different values (Draft, Deleted, Outbox, WIP, Alerts, Rules, Admin), so
		/// picking a value by matching the name across classes gives a different id.
		/// </summary>
		public class Folders
		{
			/// <summary>
			/// CWPGrp holds the same value as Workflows.Company, so a check against either gives
			/// the same result; keep the two in step if one changes.
			/// </summary>
			public readonly static Guid CWPGrp = new Guid("{32BCF4A6-15B5-41A7-88E3-BF8E061B95D4}");
			public readonly static Guid Local = new Guid("{F84CF6F4-4354-4D8E-ADEB-7F308879908A}");
			/// <summary>
			/// Folders.Draft differs from both DictationState.Draft and Icons.Drafts, so a folder
			/// id and a state id for drafts do not compare equal.
			/// </summary>
			public readonly static Guid Draft = new Guid("{CB79328D-5DF9-4A9D-9C09-26986E0960AA}");
			public readonly static Guid Outbox = new Guid("{AB5BC4E6-FC06-4CF9-A564-67E78FF05554}");
			public readonly static Guid WIP = new Guid("{05DB9DBF-99DF-472F-98C7-002878B2EC8F}");
			public readonly static Guid Completed = new Guid("{B4675514-B20B-4AE2-BC29-3F4E2BCE513A}");
			public readonly static Guid Deleted = new Guid("{99EC66C7-3B25-4858-8774-56BCF46916C0}");
			public readonly static Guid Secretaries = new Guid("{E38F4461-1DF1-11D5-80CF-0001029CEFFB}");
			public readonly static Guid WorkAdmin = new Guid("{7D5ED304-0D79-4918-8EEC-7557A2ECC66A}");
			/// <summary>
			/// CWP and CWPGrp are distinct values, so this folder and the group folder above do not
			/// compare equal.
			/// </summary>
			public readonly static Guid CWP = new Guid("{285A5381-D736-11D4-8077-0001029CEFFB}");
			public readonly static Guid Report = new Guid("{679B7201-37FC-11D5-80F4-0001029CEFFB}");
			public readonly static Guid Alerts = new Guid("{CE8C2672-7CA9-4465-B9E2-D3FE7C1AC3E1}");
			public readonly static Guid SysAdmin = new Guid("{1AA652BC-E08E-4B51-BDD4-011CE3410F4B}");
			public readonly static Guid Departments = new Guid("{5D0E5B74-0AD6-45C2-BA0B-32914AA04B4D}");
			public readonly static Guid Rules = new Guid("{1C648CB5-0C80-46bc-B8DC-BC68FA8BF425}");
			public readonly static Guid Users = new Guid("{8086E49D-F2F5-4D95-B457-D64F40684E5A}");
			public readonly static Guid Admin = new Guid("{F4C1D09B-3A16-455C-A06F-D65E5DF24DAC}");
			public readonly static Guid PersonalDest = new Guid("{1DC5A73F-AE34-4EDD-9294-F1CAEB7E34CF}");
			/// <summary>
			/// SymbolicPersonal equals Icons.PersonalFolder; Guid parsing ignores letter case, so
			/// the lowercase 4c67 here yields the same value as the same digits in uppercase.
			/// </summary>
			public readonly static Guid SymbolicPersonal = new Guid("{9D46A078-4AD4-4c67-8DA2-9E8D0CB62ACD}");
		}

		/// <summary>
		/// Icons maps names to icon GUIDs. Some pairs share one value: DAFolders and SecFolders,
		/// UserFolders and User, DefaultRights and RightAllow, and PersonalFolder with
		/// Folders.SymbolicPersonal. Changing one side of a pair without the other makes two names
		/// that compared equal stop doing so.
		/// </summary>
		public class Icons
		{
			public readonly static Guid DAFolders = new Guid("{9691F779-7F98-4CAF-9465-676A41790216}");
			public readonly static Guid Department = new Guid("{CB4F38DF-EA8F-4FAE-A34B-52A40A967123}");
			public readonly static Guid UserFolders = new Guid("{00FE66CD-0FB3-42D5-995B-F43349B19556}");
			/// <summary>
			/// PersonalFolder is what the obsolete PelriRo.SymbolicPersonalFolder string points to.
			/// Guid.ToString gives lowercase text, so an ordinal string comparison between that
			/// uppercase string and this Guid's text does not match, while comparing Guid values
			/// does.
			/// </summary>
			public readonly static Guid PersonalFolder = new Guid("{9D46A078-4AD4-4c67-8DA2-9E8D0CB62ACD}");
			public readonly static Guid DefaultRights = new Guid("{24439005-3427-493C-8658-323DF1CB3BF2}");
			public readonly static Guid Admin = new Guid("{B5BD71A1-9250-4B74-A2DA-E1E7EB108CE8}");
			public readonly static Guid Alerts = new Guid("{6CEE2DB3-7B3B-4239-AC1C-543F0525AB15}");
			public readonly static Guid ColumnAlert = new Guid("{AE2690C3-B1E2-4737-A17A-BECBEF5B5150}");
			public readonly static Guid DestMySec = new Guid("{5F2E6E6E-6D56-4590-A664-CF18B54D0CB8}");
			public readonly static Guid DestCWP = new Guid("{872CABB7-12D5-45A7-B0B7-D8D80B86890B}");
			public readonly static Guid DestDept = new Guid("{1C23A5EF-B1A5-4FD6-872D-BD2786E117F3}");
			public readonly static Guid DestDict8 = new Guid("{359BA9CB-102E-4b4b-8D07-F5827ECAF197}");
			public readonly static Guid DestSpeechRec = new Guid("{EAF0FF83-5B7A-4b1a-9DC4-C2795AF42802}");
			public readonly static Guid ColumnConfidential = new Guid("{C7B9913C-A669-4656-B973-4F9BD3CD93B0}");
			public readonly static Guid ColumnPhysicalFile = new Guid("{1380920F-D31E-4A4B-9BDE-9CB5A92B1177}");
			public readonly static Guid ColumnSR = new Guid("{ED7C889B-0C6C-4AB8-B55A-046DB8AA1E00}");
			public readonly static Guid ColumnState = new Guid("{EAE475E0-1DB8-4394-AA12-64DB5933055A}");
			public readonly static Guid ColumnUsers = new Guid("{2BDE1890-A970-413F-B8C9-C193B14A9753}");
			public readonly static Guid CompletedItems = new Guid("{D96BFAB8-7E41-480E-AF3C-20C9F3276651}");
			public readonly static Guid Confidential = new Guid("{73946DBD-A05E-4917-A02F-32A749B2DAA2}");
			public readonly static Guid Default = new Guid("{49E350B4-7E54-461C-BCA3-579BFAEDEB4E}");
			public readonly static Guid DeletedItems = new Guid("{572C1269-E725-4EF8-86F0-014729E3C8E9}");
			/// <summary>
			/// DenyRightAllow and DenyRightDisallow are distinct from RightAllow and RightDisallow,
			/// so the four are separate icon ids, even though RightAllow also equals DefaultRights.
			/// </summary>
			public readonly static Guid DenyRightAllow = new Guid("{6FB9CA64-DFD3-4573-91CE-39CD9B73A94D}");
			public readonly static Guid DenyRightDisallow = new Guid("{4FF89397-2451-4711-B136-75DB1C7F554E}");
			public readonly static Guid Drafts = new Guid("{82E3C9A2-F231-4E13-9156-36B054A9D743}");
			public readonly static Guid EscalateImminent = new Guid("{1DB2A702-0017-49d0-843C-6F936CDE088D}");
			public readonly static Guid EscalateOccurred = new Guid("{2C8C77D9-E457-4256-AA43-AB2037106EB0}");
			public readonly static Guid Outbox = new Guid("{9ACB78EF-200A-4A40-AC96-10DD289E0FD9}");
			public readonly static Guid PhysicalFile = new Guid("{B05C6B10-FF56-457D-B69C-824935E97A5E}");
			public readonly static Guid Priorities = new Guid("{A6B97117-ADB0-4C2F-AC5A-30AE1D2B97B9}");
			/// <summary>
			/// The priority icon GUIDs differ from the Priorities GUIDs of the same names, so a
			/// priority id and its icon id do not compare equal. PriorityUrgent has no counterpart
			/// in Priorities, whose array holds only Low, Normal, High and DueBy.
			/// </summary>
			public readonly static Guid PriorityLow = new Guid("{EBEFF805-C384-42E1-9FEE-3D20D6211BD9}");
			public readonly static Guid PriorityNormal = new Guid("{2FA1CD88-C580-40A0-9F77-E1C523B2EAD8}");
			public readonly static Guid PriorityHigh = new Guid("{023C2076-5549-4805-87AB-9F7234B86884}");
			public readonly static Guid PriorityDueBy = new Guid("{1C3BA4DE-3A8D-4C65-972C-B1EB405F6585}");
			public readonly static Guid PriorityUrgent = new Guid("{AAFC071F-3B0C-4616-B341-9BC6362AEEF6}");
			public readonly static Guid Reports = new Guid("{505817DA-A657-44E4-8250-BBCFA8A4D3F0}");
			public readonly static Guid RightAllow = new Guid("{24439005-3427-493C-8658-323DF1CB3BF2}");
			public readonly static Guid RightDisallow = new Guid("{1D3354D7-075B-4DE7-84A4-3331420012FA}");
			public readonly static Guid Rules = new Guid("{35150B11-E364-40AE-B844-169EDC2C9C32}");
			public readonly static Guid SecFolders = new Guid("{9691F779-7F98-4CAF-9465-676A41790216}");
			public readonly static Guid SRFailed = new Guid("{66BD0CFF-3BB9-46B1-B36B-A2D6AF8195B7}");
			public readonly static Guid SRProofReading = new Guid("{2979F2BA-695F-491C-96FD-BE5746677E94}");
			public readonly static Guid SRSpeechRecognition = new Guid("{E585F0BD-3C0F-4AD7-B266-65B76F3EF989}");
			public readonly static Guid Standard = new Guid("{DE8E9029-3E2B-4A8F-B4BB-FA3545DD5E5B}");
			/// <summary>
			/// The State icons carry values different from DictationState, and not every state has
			/// one: there is no icon named for Archived or Merged, and StateCustom matches no
			/// DictationState field.
			/// </summary>
			public readonly static Guid StateComplete = new Guid("{BB605FAE-B5FD-4C4B-B467-BCF363313195}");
			public readonly static Guid StateCustom = new Guid("{66DF564E-C27A-4D3F-9CE2-A9895B5D8C3A}");
			public readonly static Guid StateDelete = new Guid("{ECAF9FD1-21A3-4192-AF03-18E19F8289DB}");
			public readonly static Guid StateDraft = new Guid("{01969A98-6B1B-42FD-8E1D-505B3A445E24}");
			public readonly static Guid StateInProgress = new Guid("{50C084C5-2A14-4193-9058-BBE881E6C118}");
			public readonly static Guid StatePending = new Guid("{F5F1DE7B-7AD1-4B97-B52D-591E827AD490}");
			public readonly static Guid StateSend = new Guid("{9A10372D-51CA-4BCD-94C6-7ACCE4BE43D1}");
			public readonly static Guid StateSent = new Guid("{B7FCD814-0948-44D2-9934-3698751BAA03}");
			public readonly static Guid States = new Guid("{8A887224-640C-4370-9A79-3B493B1B5229}");
			public readonly static Guid StepScribeTech = new Guid("{4A1E0F87-0DDB-40cb-9F10-8E02DC03EE7C}");
			public readonly static Guid StepDict8 = new Guid("{46E8DBBA-08EA-4cb3-ACBB-0F50E3A62293}");
            public readonly static Guid StepScribeTechComplete = new Guid("{12414A92-CABD-4260-AF9C-987A40882BCD}");
			public readonly static Guid User = new Guid("{00FE66CD-0FB3-42D5-995B-F43349B19556}");
			public readonly static Guid Users = new Guid("{54993874-FB1A-4620-8F70-53B472EC80A1}");
			public readonly static Guid WIP = new Guid("{4B52341B-F1FC-4B34-80A0-629B76E5577E}");
			public readonly static Guid Workflow = new Guid("{95703F47-20E8-420E-BF67-FE60689AC9A5}");
			public readonly static Guid StepPrint = new Guid("{BB97C35D-B259-464A-93E2-896761E9BEC5}");
			/// <summary>
			/// No initializer in Icons reads another field, so the order of fields here has no
			/// effect on any value.
			/// </summary>
			public readonly static Guid StateAwaitingSplit = new Guid("{DCDAF11D-32E0-4662-B893-B56EBE9D75CB}");
			public readonly static Guid StateSplit = new Guid("{348D3857-8CBB-4D00-AF8D-AC81BEF31454}");
			public readonly static Guid StateSplitFailed = new Guid("{7783DD3F-14D5-4E24-B6A3-CF54F7179FD2}");

			/// <summary>
			/// Six colours each have a Step and a Complete GUID, twelve fields in all, laid out as
			/// two blocks in the same Red, Blue, Green, Yellow, Orange, Purple order; a new colour
			/// needs an entry in both blocks to keep the pairs complete. As a static class it
			/// cannot be instantiated, unlike most of the classes around it.
			/// </summary>
			public static class GenericWorkflowStepIcons
			{
                public readonly static Guid RedStep = new Guid("{A23908BF-FC5D-4d55-B4AE-7583E74EEFBD}");
                public readonly static Guid BlueStep = new Guid("{7CFD7EFF-9739-4472-A726-C05F6A408175}");
                public readonly static Guid GreenStep = new Guid("{7B1E7080-9C0C-42cc-8AA8-053DF87D9B55}");
                public readonly static Guid YellowStep = new Guid("{EE5AD6AB-12A0-499d-8DE6-CA3B6AF63203}");
                public readonly static Guid OrangeStep = new Guid("{2E4F2340-A5A1-41e7-9F39-AF21A2815D94}");
                public readonly static Guid PurpleStep = new Guid("{E144F128-2436-49d6-9FF7-63D8F88CAB5C}");
                public readonly static Guid RedComplete = new Guid("{246F3289-BF95-45ae-AD22-F06B6CB4BF3A}");
                public readonly static Guid BlueComplete = new Guid("{F57D7803-8C40-4932-99E4-41AFCCEB6957}");
                public readonly static Guid GreenComplete = new Guid("{C1D6135D-51EB-4695-8C18-69ED7A02F6C1}");
                public readonly static Guid YellowComplete = new Guid("{7C3366F0-1B77-4536-8D03-9B29D82AB730}");
                public readonly static Guid OrangeComplete = new Guid("{03860382-08D8-4768-AA86-FD98A36B8418}");
                public readonly static Guid PurpleComplete = new Guid("{32970E97-CBBE-4822-9E16-808FAA33E9F5}");
			}
		}

		/// <summary>
		/// Users holds GUIDs of fixed user accounts. Admin here differs from Folders.Admin and
		/// Icons.Admin, so the name alone does not settle which value is meant.
		/// </summary>
		public class Users
		{
			public readonly static Guid Admin = new Guid("{B25FDEE2-D687-11D4-8076-0001029CEFFB}");
			/// <summary>
			/// GUID of the User Account used for log in when SR updates the word document text
			/// </summary>
			public readonly static Guid TranscriptionServer = new Guid("{EF16B8CC-EB96-4E22-A8AB-0B6E31CFF1FB}");
			public readonly static Guid Dict8Server = new Guid("{EF5D218E-8B34-4B9D-8A7C-E8B1B3DCCE34}");
			public readonly static Guid ScribeTechServer = new Guid("{BEF1481F-4B8F-4292-9522-3A36C219227B}");
			public readonly static Guid WorkflowEscalateServer = new Guid("{15472509-AD62-4134-AED1-70781D7C0F80}");
			public readonly static Guid ConfidentialDestination = new Guid("{A267C1F6-5D27-41D7-AE7F-1E8F3D279056}");
			public readonly static Guid ExternalWorkflowServerUser = new Guid("{BDF1CE89-5F44-48ac-91B5-986002B3FBB2}");
			public readonly static Guid TaskImportAuthor = new Guid("{4CD9DDD9-A602-4D1C-BF6D-88A0CCB085CB}");
			public readonly static Guid FileServiceUser = new Guid("{E2058BB4-047C-438A-B31D-6977320127C3}");
            public readonly static Guid WFServerPriorityEscalation = new Guid("{4B8E290F-7FD7-4B41-8B23-FAA52ACF4CEE}");
            public readonly static Guid SCIMClientDefault = new Guid("{4822B096-0C53-4E3D-BFE8-9970B4574DCD}");
		}

		/// <summary>
		/// GroupMembershipRights reuses names found in Groups, yet each shared name holds a
		/// different value: Groups.SystemAdmins and GroupMembershipRights.SystemAdmins, for
		/// example, are distinct GUIDs, so a rights id and a group id are not interchangeable.
		/// </summary>
		public class GroupMembershipRights
		{
			public readonly static Guid SystemAdmins = new Guid("{602195C4-13B2-4EA0-A908-CF13EFAA1AF1}");
			public readonly static Guid AllUsers = new Guid("{11D33DF0-D89E-4ECE-BA3E-0DE72E79BDA4}");
			public readonly static Guid AllAdmins = new Guid("{25228AAC-4731-4CD9-A3F9-53DA4E8ED224}");
			public readonly static Guid WorkAdmins = new Guid("{1830645C-87E7-41F1-ACEB-3A5D8A51CC77}");
			public readonly static Guid ReportAdmins = new Guid("{C4E9116C-1B67-4E98-B956-C6A7336FC2D6}");
			public readonly static Guid FeeEarners = new Guid("{A1B5E986-396C-4BF7-AA72-BFC8793FFF2C}");
			public readonly static Guid Secretaries = new Guid("{11CF2CBD-1248-4E37-824F-31D7015B7ED7}");
		}

		public class UserRights
		{
            public readonly static Guid Logon = new Guid("{35063FD6-5533-4C3E-B8FC-F30A778B9B99}");
			public readonly static Guid FileNew = new Guid("{4D9862B6-2A76-4FCA-A1B3-A62ADCDA90C8}");
			public readonly static Guid FileImport = new Guid("{E844BA42-7B38-4E3F-8431-9E7314F0E54B}");
			public readonly static Guid FileDelete = new Guid("{F497DAF3-D9ED-42D9-A94E-2B57F38588DA}");
			public readonly static Guid FileUnlock = new Guid("{2A98DD1D-0419-4FA8-B682-E06C57CE0FDA}");
			public readonly static Guid OptionsTools = new Guid("{3E918130-22DC-43EB-82BF-DE8FF4769A98}");
			public readonly static Guid OptionsLanguage = new Guid("{542BCC81-DA42-4330-A034-9BBCD267BB38}");
			public readonly static Guid AddDepartment = new Guid("{1A289FF2-6590-4F30-8C30-88EB7AD398E2}");
			public readonly static Guid AddGroup = new Guid("{D27F0701-7568-4CEE-BD7A-E88AC34E0477}");
			public readonly static Guid AddUser = new Guid("{2575C9F4-B28D-406F-9D44-ED47A6007F20}");
			public readonly static Guid RunEvent = new Guid("{A81B9D4C-44E5-4CEC-BF66-F95FC1985103}");
			public readonly static Guid RecallItem = new Guid("{F9F5F70E-C96A-44CD-A219-6F429BBC969D}");
			public readonly static Guid EditOtherUsersTasks = new Guid("{1886F56D-775E-4EB6-9171-C44AB7712A73}");
			public readonly static Guid EditItemsInSharedFolders = new Guid("{6BE38420-78D8-4CD3-A657-6CBFDBA2D29B}");
			public readonly static Guid PasswordProtect = new Guid("{FB5D32BE-2BE4-4A18-A4D5-2076B0244955}");
			public readonly static Guid DragDropSecs = new Guid("{5A7A0AE3-AB77-4BC4-BE4E-FA1AC6FEB34A}");
			public readonly static Guid DragDropCompleted = new Guid("{2D7E1630-A964-43B9-8F02-B9E0D3B5D32E}");
			public readonly static Guid EditSysGroups = new Guid("{57C53222-712A-45CB-8CBC-DBE02A925B05}");
			public readonly static Guid EditDeptAdminGroups = new Guid("{C02D5576-A574-43A0-BCCB-DA311BEC0B31}");
			public readonly static Guid EditOtherDeptUsers = new Guid("{FF5A707B-ADF7-40CA-84A8-8EDBC519E411}");
			public readonly static Guid TapeIcon = new Guid("{C6499860-2CB7-4A71-942B-940FE4E9AC23}");
			public readonly static Guid SubmitOnBehalfOf = new Guid("{0174C00E-A5E0-4fa5-9EA7-1226A4A95CA6}");
			public readonly static Guid UseWordTemplatesForSR = new Guid("{4DA6D4F6-6557-4497-95D4-A85DF1FA9E7E}");
			public readonly static Guid EmailNotifications = new Guid("{F81FF5E4-2D14-4ab6-9B42-F99386E5E579}");
			public readonly static Guid EmailAttachments = new Guid("{4DC3C3E3-8C61-42FA-9579-D5DA0B914296}");
			public readonly static Guid EmailAuthorAlways = new Guid("{97785F29-EB50-47F1-8EB4-F26EEA5EB4AF}");
			public readonly static Guid ProfileVoiceFiles = new Guid("{E78FA90C-72E6-4040-94BE-4CF3DDAC7790}");
			public readonly static Guid RemoveOtherUsersAttachments = new Guid("{A92123DB-B54C-4be7-82B4-EAEB89B560A4}");
			public readonly static Guid ViewAllSessions = new Guid("{78D4BAA9-97FA-40f9-BBC3-954FF095EAE0}");
			public readonly static Guid SecEmailNotificationOnComplete = new Guid("{F350A749-07A2-4805-8E70-CEAE2D8D2741}");
            public readonly static Guid EnableClinicBuilder = new Guid("{CCA1DDA0-2B9F-432E-A5D3-B13E1D348655}");
            public readonly static Guid CreateNowTask = new Guid("{7BE09B2C-BC89-482A-AD45-0B2BCB7147F8}");
            public readonly static Guid CapacityManagerRight = new Guid("{1E9A54AA-C958-4273-9FA2-703F3FFAE8B1}");
            /// <summary>
            /// SubmitOnBehalfOf, CreateTaskOnBehalfOf, CreateNowTaskOnBehalfOfAllUsers and
            /// ImportVoiceTasksOnBehalfOfAnyUser each hold their own GUID, so none of them compares
            /// equal to any other.
            /// </summary>
            public readonly static Guid CreateTaskOnBehalfOf = new Guid("{CF5C4592-C87D-4F4B-9BC8-4B5AEA96605A}");
            public readonly static Guid CreateNowTaskOnBehalfOfAllUsers = new Guid("{AE5FF951-AEF8-4578-8B93-4A574B023D4E}");
            public readonly static Guid AttachFiles = new Guid("{124D08FA-D55E-46D8-AF63-6F5D8DCF322E}");
            public readonly static Guid EnableFormDesigner = new Guid("{97269120-9027-4D3B-A6B9-D298F2951C68}");
            public readonly static Guid UnlockForm = new Guid("{27D02279-D67C-4C8C-A4C4-F06F79958395}");
            public readonly static Guid ReceiveNotificationsForOtherFolders = new Guid("{1EA7EC28-A723-46A9-8307-DF0925702D36}");
            public readonly static Guid ShowEffortEstimate = new Guid("{374E874E-3F27-4197-A476-CB2F5DC17F47}");
            public readonly static Guid EditEffortEstimate = new Guid("{07964046-297F-454D-B118-2B2F584B14C2}");
            public readonly static Guid EditExistingNowTask = new Guid("{3FB67535-71C3-43D7-825E-2A6154193F0B}");
            public readonly static Guid ImportVoiceTasksOnBehalfOfAnyUser = new Guid("{55A45A0B-5AE3-4D7A-AD00-A0202DD04195}");
            /// <summary>
            /// EnableFormTemplate is written without braces; Guid(string) accepts both the braced
            /// and the unbraced form, so this parses the same way its braced neighbours do.
            /// </summary>
            public readonly static Guid EnableFormTemplate = new Guid("3BEB4A9C-3CDE-4D36-ACB1-68C7E83D8326");
            /// <summary>
            /// The deadline rights, from EnableDeadlineManagement through OverrideMissedDeadlines
            /// further down, are separate values, so holding one does not by value match another.
            /// </summary>
            public readonly static Guid EnableDeadlineManagement = new Guid("{A2D9B430-6846-428A-8220-81B7C3DB9C80}");
            public readonly static Guid SetRequestedDeadline = new Guid("{B4239944-3178-4B4F-8CAE-51FAB4AE3634}");
            public readonly static Guid EditRequestedDeadline = new Guid("{780E0BEE-CA5B-4A57-BB3E-2B9CB23B7253}");
            public readonly static Guid EditPriorityDeadline = new Guid("{1CC8662A-2877-4F87-8D23-202642432E61}");
            public readonly static Guid EnableWorksForManagement = new Guid("{ADEAE4A7-2CFD-4BD8-85DA-817ED1257834}");
            public readonly static Guid InvokeRestrictedDeadlineActions = new Guid("{80ABC425-778A-4B25-88B4-943752329CB1}");
            public readonly static Guid EnableTalraLioCreateIntegration = new Guid("{053B10A9-82C3-4B1E-96F2-AA70140EEBA5}");
            public readonly static Guid OverrideMissedDeadlines = new Guid("{FDC37A1A-C4C2-4121-B849-2D7FB598A8A1}");
            public readonly static Guid OverrideSubmittedBy = new Guid("{3108E40E-19AF-45CC-94CD-C2A8FC568360}");
            public readonly static Guid ManuallyEditNowTaskTitle = new Guid("{DC2C0717-9D43-43CB-A4CD-AB43AE1C455D}");
            public readonly static Guid SendEmailNotifcationsWhenTaskInPending = new Guid("{5BAE833A-66F8-44A0-907C-0048038B34A8}");
            public readonly static Guid CreateServiceAccounts = new Guid("{85D38668-D19D-4C40-B082-CE431CBD6D31}");
            public readonly static Guid CrossCompanyAccess = new Guid("{8C7F1A91-B730-403A-A51A-705C24809F40}");
            public readonly static Guid QueryUserRights = new Guid("{188E3F21-01F2-4FBA-84FE-808979A5B4C8}");
            public readonly static Guid CreateExternalUsers = new Guid("{120FD2C3-C112-4303-92FE-ED481D9FE9C3}");
            public readonly static Guid ViewArchivedTasks = new Guid("{2DB585BD-85BE-4705-8348-93FFF0E48DC1}");
            public readonly static Guid EnableBatchProcess = new Guid("{EE3EDE53-1441-40D7-A398-F95F5DBC2063}");
            public readonly static Guid EnableEditUser = new Guid("{46DA3302-E347-4B19-A997-C3B108E73624}");
            public readonly static Guid ChangeWorkType = new Guid("{19F7C6A8-CFFA-403B-8DFA-68D85AC5A57C}");
            public readonly static Guid MergeEmailReplies = new Guid("{CB40754B-7403-4499-AC94-7A21E458E131}");
            public readonly static Guid EnableSplitTask = new Guid("{911C5710-A132-429F-B68B-21F13A82A82D}");
            public readonly static Guid PreviewTask = new Guid("{67FDE67D-92F8-4C00-928E-96402729CB97}");
            public readonly static Guid EnableDocumentCreation = new Guid("{188691F3-74FD-47E3-A28E-4394275A3FEF}");
            public readonly static Guid EnableCortiAmbientScribe = new Guid("{12956722-F7A5-4DF4-B51F-0A46B4648F53}");

            /// <summary>
            /// Portal is a static class nested in UserRights, reached as PelriRo.UserRights.Portal;
            /// its values are separate from the rights above, so Portal.Login and UserRights.Logon
            /// are not equal.
            /// </summary>
            public static class Portal
			{
				public readonly static Guid Login = new Guid("{DDA27386-D361-4A9E-BA2E-33720E63CE96}");
				/// <summary>
				/// Viewing and editing timesheets are split into own and other users' rights, four
				/// distinct GUIDs, so one user may hold the right for their own sheet without the
				/// other.
				/// </summary>
				public readonly static Guid ViewOwnTimesheet = new Guid("{E80D1A06-B6D0-4C17-AD0B-A0F21AA74B1D}");
			    public readonly static Guid ViewOtherUserTimeSheets = new Guid("{4F54932E-9941-4395-886D-CA7C164FF10D}");
				public readonly static Guid SearchByTaskId = new Guid("{97436FF7-02F2-4587-95A7-C504368A4006}");
				public readonly static Guid EditOwnTimesheet = new Guid("{F3739A05-D865-4F32-97B3-BEB305A247D8}");
				public readonly static Guid EditOthersTimesheet = new Guid("{B51D8DFB-FF9C-4AFA-AD0D-B1762DB3D6FE}");
				public readonly static Guid EditBilling = new Guid("{155B5C82-810D-4CFB-B365-CFC0B1E158FF}");
				public readonly static Guid ViewReports = new Guid("{05A8D01D-BCDE-4B09-BBEE-91D783AA21A6}");

				/// <summary>
				/// The start and end time rights follow the same split as the timesheet rights
				/// above: view, edit own and edit others, each its own GUID.
				/// </summary>
				public readonly static Guid EditOwnStartAndEndTimes = new Guid("{0FCD96EC-0D08-45AF-B936-EEF84D10B911}");
				public readonly static Guid ViewStartAndEndTimes = new Guid("{43FEB955-6F61-499E-B966-8025D02CBC1D}");
                public readonly static Guid EditOtherUsersStartAndEndTimes = new Guid("{272462D7-E645-4F3E-A616-A0F74015FB88}");

                public readonly static Guid EnableUtilisationReporting = new Guid("{6D27196C-DB93-4C75-BEF3-D28D0CA75A0E}");
            }
        }

		/// <summary>
		/// Workflows holds four workflow GUIDs. Company equals Folders.CWPGrp, so this workflow id
		/// and that folder id compare equal.
		/// </summary>
		public class Workflows
		{
            /// <summary>
            /// GUID of the 'standard' Workflow - My Secretary
            /// </summary>
			public readonly static Guid MySecretary = new Guid("{DAABED06-22E7-4059-932A-ACE5268FDDF2}");
            /// <summary>
            /// GUID of the 'expert' Workflow - Company Workflow
            /// </summary>
			public readonly static Guid Company = new Guid("{32BCF4A6-15B5-41A7-88E3-BF8E061B95D4}");
			public readonly static Guid CustomDestination = new Guid("{C9229C3B-4D89-402A-883B-A96FB7823609}");
			public readonly static Guid TaskImport = new Guid("{7E76A018-A1F6-4329-A4D2-52EA14F288F2}");
		}

		/// <summary>
		/// Obsolete with false makes each use of ExternalWorkflows a compiler warning rather than
		/// an error, so existing callers still build.
		/// </summary>
		[Obsolete("Use the guids defined in the Workflows class instead", false)]
		public class ExternalWorkflows
		{
			public readonly static Guid SpeechRecognition = new Guid("{CC12C187-8BC9-481A-ADF7-AA514DA8F4A6}");
		}

		/// <summary>
		/// All three steps carry Obsolete with false, so uses compile with a warning. Transcribe
		/// holds the same value as PelriRo.TranscriptionTextId, so either name matches the same
		/// stored step.
		/// </summary>
		public class WorkflowSteps
		{
			/// <summary>
			/// Workflow step: Transcribe - The dictation is with a transcriber/secretary to transcribe
			/// </summary>
			[Obsolete("Old SR code - Use the guids defined in BhSpeechRecognition.WorkflowSteps/TextIDs class instead", false)]
			public readonly static Guid Transcribe = new Guid("{91ACE519-C9CA-4DC2-B58C-A16F3031E5F2}");

			/// <summary>
			/// Workflow step: ProofRead - The dictation is with a transcriber/secretary to proofread
			/// </summary>
			[Obsolete("Old SR code - Use the guids defined in in BhSpeechRecognition.WorkflowSteps/TextIDs class instead", false)]
			public readonly static Guid ProofRead = new Guid("{2114D3E5-EFC0-43DC-BEB6-50B42F57CA95}");

			/// <summary>
			/// Workflow step: Reviewed - The dictation has been reviewed (typically finished)
			/// </summary>
			[Obsolete("Old SR code - Use the guids defined in in BhSpeechRecognition.WorkflowSteps/TextIDs class instead", false)]
			public readonly static Guid Reviewed = new Guid("{EBCC9880-78D6-4602-8098-6F713A9BC150}");
		}

        public class SpeakerProfiles
        {
            public readonly static Guid NuanceAuthorDefault = Guid.Empty;
            public readonly static Guid Default = new Guid("{97DB5607-583C-48fe-9287-C341601AD876}");
        }

        /// <summary>
        /// WorkflowStepTypes pairs step-type GUIDs with two predicates. The methods read fields
        /// declared below them; this works because every static field of the class is initialized
        /// before a static method first reads one.
        /// </summary>
        public class WorkflowStepTypes
        {
            /// <summary>
            /// Returns true for exactly seven types: General, Print,
            /// SpeechRecognitionTranscription, Dict8Transcription, ScribeTech, FileExport and
            /// DocumentCreation, tested by Guid value equality. ReturnWorkToClient and
            /// OutsourceTranscription are not in the chain, so for them it returns false, and a
            /// newly added type counts as not internal until its field is added here.
            /// </summary>
            public static bool IsInternalStepType(Guid stepGuid)
            {
                return stepGuid == General || stepGuid == Print || stepGuid == SpeechRecognitionTranscription ||
                       stepGuid == Dict8Transcription || stepGuid == ScribeTech || stepGuid == FileExport || 
                       stepGuid == DocumentCreation;
            }

            /// <summary>
            /// Returns true for five types, a subset of the seven IsInternalStepType accepts. For
            /// Print the two methods part ways: IsInternalStepType(Print) is true while
            /// IsSuccessFailStepType(Print) is false; for ScribeTech both are true, and for
            /// OutsourceTranscription both are false.
            /// </summary>
            public static bool IsSuccessFailStepType(Guid stepGuid)
            {
                return stepGuid == SpeechRecognitionTranscription || stepGuid == Dict8Transcription ||
                       stepGuid == ScribeTech || stepGuid == FileExport || stepGuid == DocumentCreation;
            }

            public readonly static Guid General = Guid.Empty;

			/// <summary>
			/// Print is the only step type parsed from text that is internal but not success/fail.
			/// </summary>
			public readonly static Guid Print = new Guid("{2AC0C437-8953-4749-BF19-14A55A66B5FF}");

            /// <summary>
            /// ReturnWorkToClient is written without braces, which Guid(string) accepts; neither
            /// predicate above lists it.
            /// </summary>
            public readonly static Guid ReturnWorkToClient = new Guid("532EE6C7-7FD4-4937-A340-8BC7FA9FBD96");
			public readonly static Guid SpeechRecognitionTranscription = new Guid("{BF8BB91C-B887-4C35-845F-BB8C9BCEAA77}");
			public readonly static Guid Dict8Transcription = new Guid("{D1C937F8-83E9-439B-BB8E-79422163A35C}");
			public readonly static Guid ScribeTech = new Guid("{F666A8C0-D596-481B-9421-2C8D33B4FFC4}");
			public readonly static Guid FileExport = new Guid("{B9647108-79BE-4F19-80E8-46363B0206C9}");
			public readonly static Guid DocumentCreation = new Guid("{DD89436C-075B-4EF6-9974-1FE2807C19E8}");

            public readonly static Guid OutsourceTranscription = new Guid("{8C5AA89A-93C9-4970-B080-C8D0BD27B63E}");
        }

		/// <summary>
		/// OptionTypes pairs option GUIDs with one predicate, which reads the fields at call time,
		/// after the class has initialized them.
		/// </summary>
		public class OptionTypes
		{
            /// <summary>
            /// Returns true for General, Printed, Success and Failure and false for Approve and
            /// Reject, by value equality with the fields below; for example, Approve's GUID
            /// compares unequal to all four and gives false.
            /// </summary>
            public static bool IsInternalStepOptionType(Guid stepOptionGuid)
            {
                return stepOptionGuid == General || stepOptionGuid == Printed || 
                       stepOptionGuid == Success || stepOptionGuid == Failure;
            }

            public static Guid General = Guid.Empty;
            /// <summary>
            /// The parsed values here are written without braces; they equal braced GUIDs with the
            /// same digits.
            /// </summary>
            public static Guid Approve = new Guid("91105B07-89F3-4D7F-8C30-F39B463F4FDD");
            public static Guid Reject = new Guid("E187F6B5-AB33-4501-8984-B25434774D25");
            public static Guid Success = new Guid("859F38A7-74CD-439D-9CA2-1542E8126A5B");
            public static Guid Failure = new Guid("9DD69A2B-F8CE-4A1E-AB77-799459191B26");
            public static Guid Printed = new Guid("77CC9382-8CE2-45FE-9233-5FAB7C3C15FC");
		}

        /// <summary>
        /// WorkflowErrorMessages holds three message ids; SRFailed here differs from
        /// Icons.SRFailed, so the name alone does not settle which value is meant.
        /// </summary>
        public class WorkflowErrorMessages
        {
            public readonly static Guid SRFailed = new Guid("{D4D15E35-4DDF-4de9-8024-1A1D50390B7B}");
            public readonly static Guid Dict8Failed = new Guid("{0D38F091-6B4D-440A-A753-F0F8D04BE811}");
            public readonly static Guid ScribeTechFailed = new Guid("{B8AEDDA3-4BBD-48f6-BAAF-032270CA35F6}");
        }

        /// <summary>
        /// Columns holds column GUIDs in three sets: plain Profiling, HubProfiling and HubProfiling
        /// Description. NameMapping ties a text name to one id from each set where that set has
        /// one.
        /// </summary>
        public class Columns
        {
            public static readonly Guid ProfilingDocumentType = new Guid("{C47CE475-612C-4CBC-926A-0F2FF524FC0A}");
            public static readonly Guid ProfilingParent = new Guid("{DAFD0524-7691-4683-9585-5FD61B9035D2}");
            public static readonly Guid ProfilingChild = new Guid("{482EAE64-959B-43E0-911D-9462ECE01DA5}");
            public static readonly Guid ProfilingLocation = new Guid("{B797DFCF-5D5C-47AA-A36C-B6B4A79E0776}");
            /// <summary>
            /// ProfilingDateOfBirth is grouped in NameMapping under profiling_datetime, with
            /// HubProfilingDateTime and its description id, rather than under a key of its own.
            /// </summary>
            public static readonly Guid ProfilingDateOfBirth = new Guid("{C966F52D-6D74-4729-B02E-C509AAF099EC}");
            public static readonly Guid ProfilingNotes = new Guid("{5D3C9EFB-9322-48B1-AED8-40582558B0F7}");

            public static readonly Guid HubProfilingWorkType = new Guid("{70545D51-8C7F-4DDE-B413-928E5F369B60}");
            /// <summary>
            /// Several Hub ids are written in lowercase hex; Guid parsing ignores case, so they
            /// equal the same digits in uppercase.
            /// </summary>
            public static readonly Guid HubProfilingParent = new Guid("{285439f8-1be4-4584-919b-c9afaba29a5f}");
            public static readonly Guid HubProfilingChild = new Guid("{29a9b507-4b42-4f7e-9421-a04c0520f802}");
            public static readonly Guid HubProfilingLocation = new Guid("{3ba78271-ae73-48fe-9a63-04162fcf4533}");
            public static readonly Guid HubProfilingDateTime = new Guid("{054879EE-377F-461D-BD4A-14ACF52CD37E}");
            /// <summary>
            /// HubProfilingStartDate has no plain Profiling counterpart, so its NameMapping list
            /// holds two ids rather than three.
            /// </summary>
            public static readonly Guid HubProfilingStartDate = new Guid("{97e8d55c-d050-4e51-bf58-80f75b588941}");

            public static readonly Guid HubProfilingWorkTypeDescription = new Guid("{D978209C-070D-4745-9525-CEBE3646F7E7}");
            public static readonly Guid HubProfilingParentDescription = new Guid("{3afcfd65-e3d6-4ce1-bbeb-22290d2873bc}");
            public static readonly Guid HubProfilingChildDescription = new Guid("{9bb122a6-d954-4642-b949-204339b04ca0}");
            public static readonly Guid HubProfilingLocationDescription = new Guid("{03baffa2-e969-4aad-8668-6d6acc399e23}");
            public static readonly Guid HubProfilingDateTimeDescription = new Guid("{0A0D13B3-2334-4B53-9327-AC07080E2E13}");
            public static readonly Guid HubProfilingStartDateDescription = new Guid("{28f36e7e-a93c-4111-956b-9d113c1d7163}");

            /// <summary>
            /// Maps seven names to id lists: five hold three ids in plain, Hub, Hub description
            /// order, profiling_startdate holds two (index 0 is the Hub id) and profiling_notes
            /// holds one, so callers cannot assume a fixed length. The default comparer is
            /// case-sensitive, so Profiling_Notes misses the profiling_notes entry, and a repeated
            /// key would throw during class initialization, since the initializer calls Add. It
            /// must stay below the fields it reads, or the lists would capture them before they are
            /// set.
            /// </summary>
            public static Dictionary<string, List<Guid>> NameMapping { get; set; } = new Dictionary<string, List<Guid>>()
            {
                {"profiling_documenttype", new List<Guid>{ ProfilingDocumentType, HubProfilingWorkType, HubProfilingWorkTypeDescription} },
                {"profiling_parentname", new List<Guid>{ ProfilingParent, HubProfilingParent, HubProfilingParentDescription } },
                {"profiling_childname", new List<Guid>{ ProfilingChild, HubProfilingChild, HubProfilingChildDescription} },
                {"profiling_location", new List<Guid>{ ProfilingLocation, HubProfilingLocation, HubProfilingLocationDescription} },
                {"profiling_datetime", new List<Guid>{ ProfilingDateOfBirth, HubProfilingDateTime, HubProfilingDateTimeDescription} },
                {"profiling_startdate", new List<Guid>{ HubProfilingStartDate, HubProfilingStartDateDescription } },
                {"profiling_notes", new List<Guid>{ ProfilingNotes } }
            };
        }

        // Codes the client's local cache stores (018 REST task mapping, folder counts):
        // TaskFile.Action / TaskComment.Action, AuxFileData.Type, Task.SyncStatus.
        public static class TaskOperation
        {
            /// <summary>
            /// None through Removed run from 0 to 3 and are consts, so each calling assembly copies
            /// the numbers in when it compiles; renumbering one changes what newly built callers
            /// write, while older builds and codes already stored keep the old number.
            /// </summary>
            public const int None = 0;
            public const int Added = 1;
            public const int Updated = 2;
            public const int Removed = 3;
        }

        /// <summary>
        /// Each constant is a TalraLio.Core.AuxiliaryFileType member cast to int and evaluated when
        /// this class compiles; the namespace is written in full because only System and
        /// System.Collections.Generic are imported here.
        /// </summary>
        public static class AuxFileType
        {
            /// <summary>
            /// File takes the Attachment member and IndexFile takes TranscriptionIdx, so the names
            /// here do not match the enum's names one for one.
            /// </summary>
            public const int File = (int)TalraLio.Core.AuxiliaryFileType.Attachment;
            public const int Transcription = (int)TalraLio.Core.AuxiliaryFileType.Transcription;
            public const int IndexFile = (int)TalraLio.Core.AuxiliaryFileType.TranscriptionIdx;
            public const int Link = (int)TalraLio.Core.AuxiliaryFileType.Link;
        }

        /// <summary>
        /// SyncStatus gives its members explicit values, so reordering them leaves the stored
        /// numbers unchanged. A SyncStatus field that is never assigned holds default(SyncStatus),
        /// which is None.
        /// </summary>
        public enum SyncStatus
        {
            None = 0,
            Pending = 1,
            /// <summary>
            /// A stored integer outside 0 to 2 still casts to SyncStatus without error but matches
            /// no named member.
            /// </summary>
            Error = 2
        }

        // Task.TaskType (int) of the task window's tasks (066 PutTaskHandler): voice = dictation,
        // action = now task.
        public static class TaskType
        {
            /// <summary>
            /// The enum is named with its full path because inside PelriRo the simple name TaskType
            /// resolves to this nested class, which has no Dictation member; Voice then holds the
            /// int value of TaskType.Dictation and Action that of TaskType.Now.
            /// </summary>
            public const int Voice = (int)TalraLio.NetCommon.TaskType.Dictation;
            public const int Action = (int)TalraLio.NetCommon.TaskType.Now;
        }

        // TaskFile.Action codes (066 PutTaskHandler marks an edited transcript for upload).
        public static class TaskFileAction
        {
            /// <summary>
            /// Update is TaskOperation.Updated, so it is 2 and follows that constant; a change
            /// there reaches calling assemblies only once they are recompiled.
            /// </summary>
            public const int Update = TaskOperation.Updated;
        }
    }
}
