/*
 * Serializable triple of user, group and right guids, with a factory that reads the BH_UserGuid,
 * BH_GroupGuid and BH_RightGuid columns of a row by direct cast, so a DBNull value throws.
 */
using System;

using System.Runtime.Serialization;

namespace TalraLio.Core
{
	#region UserRightInfo

	[Serializable]
	[DataContract]
	public class UserRightInfo
	{
		[DataMember]
		public Guid UserGuid;

		[DataMember]
		public Guid GroupGuid;

		[DataMember]
		public Guid RightGuid;

		#region Static methods
		public static UserRightInfo FromDataRow(System.Data.DataRow row)
		{
			return new UserRightInfo
			{
				UserGuid = ((Guid)row["BH_UserGuid"]),
				GroupGuid = ((Guid)row["BH_GroupGuid"]),
				RightGuid = ((Guid)row["BH_RightGuid"]),
			};
		}

		#endregion
	}
	#endregion
}
