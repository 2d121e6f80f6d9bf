/*
 * Fixed Guid identifiers for task states, priorities, built-in groups, system folders, icons and
 * other system objects. As static readonly fields they cannot be reassigned. They are not
 * compile-time constants, though, so they cannot be switch case labels and must be compared with
 * equality. The Guid constructor parses hex without regard to case, so the lower-case letters in
 * some strings do not change the values. Some fields share a value, and comparing against any name
 * of a shared value gives the same result.
 */
using System;

namespace TalraLio.NetCommon
{
	public static class WellKnownGuids
	{
		/// <summary>
		/// Holds the same value as Empty further down, so testing against either name gives the
		/// same result.
		/// </summary>
		public static readonly Guid Null = Guid.Empty;

		public static readonly Guid Draft = new Guid("2A64C393-FDBB-4F69-AEA0-22D28970AE52");
		/// <summary>
		/// Send and Sent are distinct values, so a check for one does not match a task in the
		/// other.
		/// </summary>
		public static readonly Guid Send = new Guid("6F1D90E9-838D-4891-8982-597F1AD97790");
		public static readonly Guid Sent = new Guid("8EDCC8A6-287F-4D04-87C4-0946179A9810");
		public static readonly Guid Pending = new Guid("D2DE4F09-128C-4317-A2FB-0B19FDAD8DA3");
		public static readonly Guid InProgress = new Guid("1A9E7C6A-1B90-446C-9259-6BD6D7C08925");
		public static readonly Guid Complete = new Guid("AC3D306B-4B28-4E14-8A8C-4113D94ADCD5");
		public static readonly Guid Deleted = new Guid("8F2DB7EC-6B9B-4D54-86BC-23140AE55808");
		public static readonly Guid Archived = new Guid("94B11655-1230-49C9-97B2-79C0307D3B6D");
		/// <summary>
		/// Low, Normal and High are distinct from each other and from all the state values above.
		/// </summary>
		public static readonly Guid Low = new Guid("75C520EA-DAB4-4DCA-9E47-CB2A0D2D2D81");
		public static readonly Guid Normal = new Guid("40C49FD7-8A6D-4918-8EF0-24927FD5BBDE");
		public static readonly Guid High = new Guid("CA72FE7E-69D7-4D39-87CD-4CCD9BB910FC");
		
		/// <summary>
		/// Built-in group identifiers. AllUsersGroup is a different value from AllUsers further
		/// down, so a check written against one does not match the other.
		/// </summary>
		public static readonly Guid AllSecsGroup = new Guid("79807F5E-0302-4B7F-B062-DE4ECC060D2C");
		public static readonly Guid AllFesGroup = new Guid("8DBC8B07-F1BE-4D34-8EAC-2E7CB8126913");
		public static readonly Guid AllCliniciansGroup = new Guid("46694517-C9D1-47F8-9D70-B6A4833C2A15");
		public static readonly Guid AllUsersGroup = new Guid("C5A669C6-BB91-47B8-AB11-A44961BBC2FD");
		public static readonly Guid AllDepAdminsGroup = new Guid("4C5E71B8-E2D0-445D-9A3A-19E6580845B3");
		public static readonly Guid ReportAdminsGroup = new Guid("A74DD5C4-C423-45AD-962F-D5324C6951B2");
		public static readonly Guid SystemAdminsGroup = new Guid("7F8E6194-C552-4D1A-A5BB-1DCF3B0B60E3");
		public static readonly Guid AllAdminsGroup = new Guid("97C173AE-2630-4E60-A353-1E517B7A95D1");
		public static readonly Guid SpeechRecognitionGroup = new Guid("36F25349-8874-45F2-863C-62B07BD9A01B");
		public static readonly Guid Dict8Group = new Guid("B7C60F8D-C05F-4AFA-BEB9-2ED8DFC35E68");
		
		public static readonly Guid CwpGrpFolder = new Guid("32BCF4A6-15B5-41A7-88E3-BF8E061B95D4");
		/// <summary>
		/// Holds the same Guid as SecretariesFolder. Editing only one of the two strings would make
		/// the names refer to different folders.
		/// </summary>
		public static readonly Guid SecsFolder = new Guid("E38F4461-1DF1-11D5-80CF-0001029CEFFB");
		
		public static readonly Guid LocalFolders = new Guid("F84CF6F4-4354-4D8E-ADEB-7F308879908A");
		public static readonly Guid DraftFolder = new Guid("CB79328D-5DF9-4A9D-9C09-26986E0960AA");
		public static readonly Guid OutboxFolder = new Guid("AB5BC4E6-FC06-4CF9-A564-67E78FF05554");
		public static readonly Guid WipFolder = new Guid("05DB9DBF-99DF-472F-98C7-002878B2EC8F");
		public static readonly Guid CompletedFolder = new Guid("B4675514-B20B-4AE2-BC29-3F4E2BCE513A");
		public static readonly Guid DeletedFolder = new Guid("99EC66C7-3B25-4858-8774-56BCF46916C0");
		
		/// <summary>
		/// Same value as SecsFolder above.
		/// </summary>
		public static readonly Guid SecretariesFolder = new Guid("E38F4461-1DF1-11D5-80CF-0001029CEFFB");
		public static readonly Guid WorkAdminFolder = new Guid("7D5ED304-0D79-4918-8EEC-7557A2ECC66A");
		
		public static readonly Guid CwpFolder = new Guid("285A5381-D736-11D4-8077-0001029CEFFB");
		public static readonly Guid ReportFolder = new Guid("679B7201-37FC-11D5-80F4-0001029CEFFB");
		public static readonly Guid AlertsFolder = new Guid("CE8C2672-7CA9-4465-B9E2-D3FE7C1AC3E1");
		public static readonly Guid SysAdminFolder = new Guid("1AA652BC-E08E-4B51-BDD4-011CE3410F4B");
		public static readonly Guid DepartmentsFolders = new Guid("5D0E5B74-0AD6-45C2-BA0B-32914AA04B4D");
		public static readonly Guid RulesFolder = new Guid("1C648CB5-0C80-46bc-B8DC-BC68FA8BF425");
		public static readonly Guid UsersFolders = new Guid("8086E49D-F2F5-4D95-B457-D64F40684E5A");
		public static readonly Guid AdminFolders = new Guid("F4C1D09B-3A16-455C-A06F-D65E5DF24DAC");
		public static readonly Guid PersonalDestFolders = new Guid("1DC5A73F-AE34-4EDD-9294-F1CAEB7E34CF");

    /// <summary>
    /// AllDepartments and AllUsers are separate from the DepartmentsFolders and UsersFolders folder
    /// identifiers, so the two kinds of check cannot be swapped.
    /// </summary>
    public static readonly Guid AllDepartments = new Guid("3AE6769C-323A-47DD-8385-C42529102AF3");
    public static readonly Guid AllUsers = new Guid("528589FA-EB75-4189-BC5D-F21DC042F62F");

    public static readonly Guid Priority = new Guid("D8DF8911-92DD-4C47-A347-E96BCDA94175");
    public static readonly Guid State = new Guid("34A1CA56-2979-4010-B1AF-DAABCF769114");

		public static readonly Guid TranscriptionTextId = new Guid("91ACE519-C9CA-4DC2-B58C-A16F3031E5F2");
		public static readonly Guid Empty = Guid.Empty;
		
		public static readonly Guid DaFoldersIcon = new Guid("9691F779-7F98-4CAF-9465-676A41790216");
  		public static readonly Guid DepartmentIcon = new Guid("CB4F38DF-EA8F-4FAE-A34B-52A40A967123");
		public static readonly Guid UserFoldersIcon = new Guid("00FE66CD-0FB3-42D5-995B-F43349B19556");
		public static readonly Guid PersonalFolderSymbol	  = new Guid("9D46A078-4AD4-4c67-8DA2-9E8D0CB62ACD");
		public static readonly Guid DefaultRightsIcon	  = new Guid("24439005-3427-493C-8658-323DF1CB3BF2");
		public static readonly Guid AttachmentIcon	  = new Guid("DE6201C7-CA88-41B9-A039-1EC776B69443");
		public static readonly Guid TaskAttachmentIcon	  = new Guid("B9E48073-5F74-41B0-A526-919B4C4598B7");
		public static readonly Guid TaskFolderObjectsQuery = new Guid("FDBC8D71-B51E-465c-9C8D-F6CDA4E3F10A");
		public static readonly Guid TranscriptionServer	  = new Guid("EF16B8CC-EB96-4E22-A8AB-0B6E31CFF1FB");
		public static readonly Guid WorkflowEscalateUser  = new Guid("15472509-AD62-4134-AED1-70781D7C0F80");
		public static readonly Guid ConfidentialWorkflowDest = new Guid("A267C1F6-5D27-41D7-AE7F-1E8F3D279056");
		public static readonly Guid CustomDestinationWorkflow = new Guid("C9229C3B-4D89-402A-883B-A96FB7823609");
		public static readonly Guid ApplicationMutex      = new Guid("283EB231-451D-11d5-80FB-0001029CEFFB");
		public static readonly Guid LinkLocationGuid       = new Guid("CDD219A3-0BEC-4C6C-96D9-E6D5DF72FD74");
	}
}
