/*
 * Serializable auxiliary file record that can be built from a database row through FromDataRow.
 */
using System;
using System.Data;
using System.Runtime.Serialization;

namespace TalraLio.Core.DataContracts.FileTransfer
{
	[DataContract]
	public class AuxiliaryFileInfo2
	{
		[DataMember]
		public Guid FileGuid;
		[DataMember]
		public int Type;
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
		/// IsRequired = false lets a message without these two members still deserialize, leaving
		/// them false.
		/// </summary>
		[DataMember(IsRequired = false)]
		public bool IsImported;
		[DataMember(IsRequired = false)]
		public bool Printed;

		/// <summary>
		/// Each column is cast directly, so a DBNull or wrongly typed value throws
		/// InvalidCastException; OwnerName is not read from the row and stays null.
		/// </summary>
		public static AuxiliaryFileInfo2 FromDataRow(DataRow row)
		{
			return new AuxiliaryFileInfo2
			{
				FileGuid = (Guid)row["BH_FileGuid"],
				FileDescription = (string)row["BH_FileDescription"],
				FileLocation = (string)row["BH_FileLocation"],
				FileName = (string)row["BH_FileName"],
				ModifiedDate = (DateTime)row["BH_ModifiedDate"],
				TaskGuid = (Guid)row["BH_TaskGuid"],
				OwnerGuid = (Guid)row["BH_Owner"],
				LocationGuid = (Guid)row["BH_Location"],
				Type = (int)row["BH_FileType"],
				IsImported = (bool)row["BH_Imported"],
				Printed = (bool)row["BH_Printed"]
			};
		}
	}
}
