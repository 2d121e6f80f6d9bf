namespace TalraLio.Services.Factory.Security.ActiveDirectory.Native
{
	/// <summary>
	/// Values are passed to DsWriteAccountSpn and must keep these positions, starting at zero.
	/// </summary>
	internal enum DsSpnWriteOp
	{
		/// <summary>
		/// Adds the given SPNs to the multi-valued SPN attribute.
		/// </summary>
		DS_SPN_ADD_SPN_OP,

		/// <summary>
		/// Replaces all SPNs with the given SPNs.
		/// </summary>
		DS_SPN_REPLACE_SPN_OP,

		/// <summary>
		/// Deletes the given SPNs from the multi-valued SPN attribute.
		/// </summary>
		DS_SPN_DELETE_SPN_OP
	}
}
