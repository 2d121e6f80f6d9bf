/*
 * Holds the XML namespace strings that the service contracts pass to ServiceContract.
 */
namespace TalraLio.Services.Common.Interfaces
{
	public static class Namespaces
	{
		/// <summary>
		/// Changing either value changes the wire contract of every service that uses it.
		/// </summary>
		public const string Default = "http://tempuri.org/";

		public const string TalraLio = "http://vendor.example/";
	}
}
