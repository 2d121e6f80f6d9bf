namespace TalraLio.Services.Factory.Security.ActiveDirectory.Native
{
	/// <summary>
	/// Values are passed to DsGetSpn and must keep these positions, starting at zero.
	/// </summary>
	internal enum DsSpnNameType
	{
		/// <summary>
		/// Fully qualified DNS host name.
		/// </summary>
		DS_SPN_DNS_HOST,

		/// <summary>
		/// Fully qualified DN host name.
		/// </summary>
		DS_SPN_DN_HOST,

		/// <summary>
		/// Flat (NetBIOS) name.
		/// </summary>
		DS_SPN_NB_HOST,

		/// <summary>
		/// Fully qualified DNS domain name.
		/// </summary>
		DS_SPN_DOMAIN,

		/// <summary>
		/// Flat (NetBIOS) domain name.
		/// </summary>
		DS_SPN_NB_DOMAIN,

		/// <summary>
		/// Service Principal Name (SPN) of the service account.
		/// </summary>
		DS_SPN_SERVICE
	}
}
