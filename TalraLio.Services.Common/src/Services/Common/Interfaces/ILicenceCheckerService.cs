namespace TalraLio.Services.Common.Interfaces
{
	using System.Collections.Generic;
	using System.ServiceModel;
	using System.ServiceModel.Web;

	using TalraLio.Services.Common.Model;


	/// <summary>
	/// This interface will serve as the access point for the Talralio 
	/// Licence Service.
	/// </summary>
	[ServiceContract(Namespace = "http://tempuri.org/")]
	public interface ILicenceCheckerService
    {
		/// <summary>
		/// Returns the ClientApplicationLicenceState for the list of application Ids given
		/// </summary>
		[OperationContract]
		IEnumerable<ClientApplicationLicenceState> CheckLicenceStateForModules(int[] clientApplicationIds);

		/// <summary>
		/// Checks whether the given licenced feature is licensed.
		/// </summary>
		[OperationContract]
		bool IsLicensed(int feature);

		/// <summary>
		/// Returns the current licence object
		/// </summary>
		[OperationContract]
		Licence GetLicence();
	}
}
