namespace TalraLio.Services.Common.Interfaces
{
	using System;
	using System.Security.Claims;
	using System.Collections.Generic;
	using System.ServiceModel;


	using TalraLio.Core;
	using TalraLio.Services.Common.Faults;
	using TalraLio.Services.Common.Model;

	/// <summary>
	/// Provides security access rights verification and claims enrichment.
	/// </summary>
	[ServiceContract(Namespace = "http://tempuri.org/")]
	public interface ISecurityService
	{
		/// <summary>
		/// Authenticates against a user's username and password.
		/// </summary>
		/// <param name="username">The username.</param>
		/// <param name="password">The password.</param>
		/// <returns>The user ID of the user; otherwise throws exception.</returns>
		[OperationContract]
		[FaultContract(typeof(AuthenticateException))]
		Guid Authenticate(string username, string password);

		/// <summary>
		/// Authenticates against a user's Active Directory domain account. Requires that the user exists in the HF_Users
		/// table with the given domain.
		/// </summary>
		/// <param name="activeDirectoryUserGuid">The user ID of the user to authenticate alongside.</param>
		/// <returns>The user ID of <paramref name="activeDirectoryUserGuid"/>; otherwise throws exception.</returns>
		[OperationContract]
		[FaultContract(typeof(AuthenticateException))]
		Guid AuthenticateActiveDirectory(Guid activeDirectoryUserGuid);

		/// <summary>
		/// Authenticates using a certificate thumbprint.
		/// </summary>
		/// <param name="thumbprint">The thumbprint in hex.</param>
		/// <returns>A value indicating whether or not the thumbprint is valid.</returns>
		[OperationContract]
		[FaultContract(typeof(AuthenticateException))]
		string AuthenticateCertificate(string thumbprint);

		/// <summary>
		/// Retrieves the claims of the given user.
		/// </summary>
		/// <param name="username">Username.</param>
		/// <param name="authenticationType">Authentication Type that indicates means for retrieving claims.</param>
		/// <returns>The claims of the user.</returns>
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<Claim> GetClaims(string username, int authenticationType);

        /// <summary>
        /// Gets the claims active directory.
        /// </summary>
        /// <param name="activeDirectoryUserGuid">userGuid</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<Claim> GetClaimsActiveDirectory(Guid activeDirectoryUserGuid);

		/// <summary>
		/// http://msdn.microsoft.com/en-us/library/system.ws.security.kerberos.kerberos.delegationallowed.aspx .
		/// </summary>
		/// <param name="principal">The principal.</param>
		/// <param name="realm">The realm.</param>
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		bool DelegationAllowed(string principal, string realm);

		/// <summary>
		/// Evaluates the given rights in the contextx of the given user.
		/// </summary>
		/// <param name="userGuid">The user GUID.</param>
		/// <param name="rights">The rights.</param>
		[FaultContract(typeof(ServiceFault))]
		[OperationContract]
		IEnumerable<RightEvaluation> EvaluateRights(Guid userGuid, IEnumerable<Guid> rights);

		/// <summary>
		/// Evaluates all rights that a user has directly and inherits from groups of which they are a member.
		/// </summary>
		/// <param name="userGuid">The user GUID.</param>
		[FaultContract(typeof(ServiceFault))]
		[OperationContract]
		IEnumerable<Guid> GetAllUserRights(Guid userGuid);

		/// <summary>
		/// Returns the result of evaluating the given rights in the context of the given user.
		/// </summary>
		/// <param name="userGuid">The user GUID.</param>
		/// <param name="rights">The rights.</param>
		[FaultContract(typeof(ServiceFault))]
		[OperationContract]
		RightEvaluation EvaluateRight(Guid userGuid, Guid rights);
	}
}
