namespace TalraLio.Security.Identity.Import
{
	/// <summary>
	/// This represents the settings needed by TalraLio. 
	/// </summary>
	public class IdentitySettingsModel
	{
		/// <summary>
		/// Encryption and Realm values stay null when the export has no relying party displayed as
		/// TalraLio.
		/// </summary>
		public string VirtualPath { get; set; }
		public string Issuer { get; set; }
		public string SigningThumbprint { get; set; }
		public string EncryptionThumprint { get; set; }
		public string EncryptionSubjectName { get; set; }
		public string Realm { get; set; }
		public string PublicHostName { get; set; }
	}
}
