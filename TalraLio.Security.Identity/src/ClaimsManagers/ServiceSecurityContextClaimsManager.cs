using TalraLio.Security.Identity.ClaimsProviders;

namespace TalraLio.Security.Identity.ClaimsManagers
{
	/// <summary>
	/// Provides methods to extract important information from claims, and to perform some checking.
	/// </summary>
	/// <remarks>
	/// This claims manager is to be used when inside an SOAP action (and will only work under these conditions).
	/// For all other areas (like HTTP handling), the ThreadClaimsManager should be used instead, hence the obsoletion of the SecurityContext.Current that was previously used.
	/// </remarks>
	public class ServiceSecurityContextClaimsManager : ClaimsManagerBase
	{
		/// <summary>
		/// Creates an instance of the ServiceSecurityContextClaimsManager class.
		/// </summary>
		public ServiceSecurityContextClaimsManager()
			: base(new ServiceSecurityContextClaimsProvider())
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="ServiceSecurityContextClaimsManager"/> class injecting the specified provider.
		/// </summary>
		/// <param name="claimsProvider">The provider that will be used to retrieve the claims</param>
		public ServiceSecurityContextClaimsManager(IClaimsProvider claimsProvider)
			: base(claimsProvider)
		{
		}

		/// <summary>
		/// Gets an instance of the ServiceSecurityContextClaimsManager class.
		/// </summary>
		/// <remarks>
		/// Provided for pre-existing code using the SecurityContext.Current instance which is now ALIGN specific.
		/// </remarks>
		public static IClaimsManager Instance { get; } = new ServiceSecurityContextClaimsManager();
	}
}
