using TalraLio.Security.Identity.ClaimsProviders;

namespace TalraLio.Security.Identity.ClaimsManagers
{
	/// <summary>
	/// Provides methods to extract important information from claims, and to perform some checking.
	/// </summary>
	/// <remarks>
	/// This claims manager is to be used when currently executing in an HttpHandler or ASP.NET Application.
	/// </remarks>
	public class ThreadClaimsManager : ClaimsManagerBase
	{
		/// <summary>
		/// Creates an instance of the ThreadClaimsManager class.
		/// </summary>
		public ThreadClaimsManager()
			: base(new ThreadClaimsProvider())
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="ThreadClaimsManager"/> class injecting the specified provider.
		/// </summary>
		/// <param name="claimsProvider">The provider that will be used to retrieve the claims</param>
		public ThreadClaimsManager(IClaimsProvider claimsProvider)
			: base(claimsProvider)
		{
		}

		/// <summary>
		/// Gets an instance of the ThreadClaimsManager class.
		/// </summary>
		/// <remarks>
		/// Provided for pre-existing code using the SecurityContext.Current instance which is now ALIGN specific.
		/// </remarks>
		public static IClaimsManager Instance { get; } = new ThreadClaimsManager();
	}
}
