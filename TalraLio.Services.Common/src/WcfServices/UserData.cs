/*
 * Data contracts for administration: admins, groups, folders, templates, users and their e-mail
 * addresses. Users and groups hold nested lists of folders and groups, so one record can carry a
 * sizeable object graph. The field names, including the capitalized JobTitle and ProviderKind, are
 * the serialized element names, so renaming one changes the contract for every peer.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using TalraLio.NetCommon;

namespace TalraLio.WcfServices
{
  	[DataContract]
  	public  class AdminData
  	{
		[DataMember]
		public string guid;

		[DataMember]
		public string name;

		[DataMember]
		public string description;

		[DataMember]
		public string department;
	}
	
	[DataContract]
	public class GroupData
	{
		[DataMember]
		public string guid;
	
		[DataMember]
		public string name;
	
		[DataMember]
		public string description;
		
		[DataMember]
		public int type;
		
		[DataMember]
		public string departmentName;

		[DataMember]
		public List<FolderData> foldersCanSee;

		/// <summary>
		/// These lists hold other GroupData objects. If two groups each list the other, the graph
		/// has a cycle, and DataContractSerializer rejects cycles unless reference preservation is
		/// turned on.
		/// </summary>
		[DataMember]
		public List<GroupData> childGroups;

		[DataMember]
		public List<GroupData> parentGroups;

		[DataMember]
		public List<RightData> rights;
	}
	
	[DataContract]
	public class FolderData
	{
		[DataMember]
		public string guid;
	
		[DataMember]
		public string name;

		[DataMember]
		public string description;

		[DataMember]
		public bool folderIsUser;
	}
	
	[DataContract]
	public class TemplateData
	{
		[DataMember]
		public string guid;
	
		[DataMember]
		public string name;
	
		[DataMember]
		public string description;
		
		[DataMember]
		public int type;
		
		[DataMember]
		public bool hasUsers;

		[DataMember]
		public string content;

		/// <summary>
		/// Typed as a list of GroupData, so its entries carry group fields, not UserData fields.
		/// </summary>
		[DataMember]
		public List<GroupData> userList;
	}
	
	[DataContract]
	public class UserData
	{
		[DataMember]
		public string guid;
	
		[DataMember]
		public string name;
	
		[DataMember]
		public string description;
		
		[DataMember]
		public int type;
		
		[DataMember]
		public string departmentName;
		
		[DataMember]
		public List<FolderData> foldersCanSee;

		[DataMember]
		public string firstName;

		[DataMember]
		public string lastName;

		[DataMember]
		public string initials;	

		[DataMember]
		public string logonName;

		[DataMember]
		public string password;

		[DataMember]
		public string telephonyID;
		
		[DataMember]
		public string telephonyPIN;

		[DataMember]
		public bool accountLocked;

		[DataMember]
		public bool mobileEnabled;

		[DataMember]
		public string mobilePassword;

		[DataMember]
		public string templateName;

		[DataMember]
		public TalraLioUserType userType;

		[DataMember]
		public List<FolderData> secretariesList;

		[DataMember]
		public List<FolderData> worksForList;

		[DataMember]
		public List<FolderData> viewsList;

		[DataMember]
		public List<GroupData> groupMembership;

		[DataMember]
		public List<EmailData> emailAddressList;

		/// <summary>
		/// These optional members may be missing from an incoming message. They then keep their
		/// default values: false, 0 or null.
		/// </summary>
		[DataMember(IsRequired = false)]
		public bool talralioUserAccountLocked;

		[DataMember(IsRequired = false)]
		public int talralioUserState;

		[DataMember(IsRequired = false)]
		public bool tabletEnabled;

		[DataMember]
		public string JobTitle;

		[DataMember(IsRequired = false)]
		public string officeGuid;

		[DataMember(IsRequired = false)]
		public bool isExternalUser;

		[DataMember]
		public int userID;

		[DataMember]
		public int ProviderKind;
	}
	
	[DataContract]
	public class EmailData
	{
		[DataMember]
		public string emailAddress;
	
		[DataMember]
		public bool synchronised;
	}
}
