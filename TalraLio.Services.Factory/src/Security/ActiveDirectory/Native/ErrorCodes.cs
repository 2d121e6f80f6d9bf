/*
 * Native success codes; both constants are zero, for comparing API results.
 */
namespace TalraLio.Services.Factory.Security.ActiveDirectory.Native
{
	public static class ErrorCodes
	{
		public const uint ERROR_SUCCESS = 0;
		public const uint NERR_Success = 0;
	}
}
