/*
 * Credentials that also name the certificate to use.
 */
namespace TalraLio.Core.Credentials
{
    public interface ICertificateCredentials : ICredentials
    {
        string CertificateName
        {
            get;
        }
    }
}
