/*
 * Certificate-name credentials; passes an empty user name and password because the base rejects
 * null.
 */
namespace TalraLio.Core.Credentials
{
	public class CertificateCredentials : UserCredentials, ICertificateCredentials
	{
		public string CertificateName { get; }

		public CertificateCredentials(string certificateName)
			: base(string.Empty, string.Empty)
		{
			CertificateName = certificateName;
		}
	}
}
