/*
 * Data contract describing an auxiliary file attached to a task, with a factory that fills it from
 * a database row whose columns carry a BH_ prefix.
 */
using System;
using System.Data;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
	[DataContract]
	public class AuxiliaryFileInfo
	{
		[DataMember]
		public Guid FileGuid;

		[DataMember]
		public AuxiliaryFileType Type;

		[DataMember]
		public string FileLocation;

		[DataMember]
		public string FileName;

		[DataMember]
		public string FileDescription;

		[DataMember]
		public DateTime ModifiedDate;

		[DataMember]
		public Guid TaskGuid;

		[DataMember]
		public Guid OwnerGuid;

		[DataMember]
		public string OwnerName;

		[DataMember]
		public Guid LocationGuid;


		/// <summary>
		/// Each column is cast directly, so a DBNull or wrongly typed value throws. BH_FileType is
		/// parsed from its string form, which Enum.Parse accepts as a name or a number. OwnerName
		/// is not set here and stays null.
		/// </summary>
		public static AuxiliaryFileInfo FromDataRow(DataRow row)
		{
			return new AuxiliaryFileInfo
			{
				FileGuid = ((Guid)row["BH_FileGuid"]),
				FileDescription = (string)row["BH_FileDescription"],
				FileLocation = (string)row["BH_FileLocation"],
				FileName = (string)row["BH_FileName"],
				ModifiedDate = (DateTime)row["BH_ModifiedDate"],
				TaskGuid = (Guid)row["BH_TaskGuid"],
				OwnerGuid = (Guid)row["BH_Owner"],
				LocationGuid = (Guid)row["BH_Location"],
				Type = (AuxiliaryFileType)Enum.Parse(typeof(AuxiliaryFileType), row["BH_FileType"].ToString()),
			};
		}
	}
}
