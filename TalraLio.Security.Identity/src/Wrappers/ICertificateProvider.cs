/*
 * Looks up an X509Certificate2 by its subject distinguished name.
 */
using System.Security.Cryptography.X509Certificates;

namespace TalraLio.Security.Identity.Wrappers
{
    public interface ICertificateProvider
    {
        X509Certificate2 FindCertificateBySubjectDistinguishedName(string subjectName);
    }
}
