/*
 * Looks up exactly one valid certificate by subject distinguished name in the local machine's
 * personal store, and throws when none or several match.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace TalraLio.Security.Identity.Wrappers
{
	internal class CertificateProvider : ICertificateProvider
	{
		public X509Certificate2 FindCertificateBySubjectDistinguishedName(string subjectName)
		{
			X509Store store = null;          
			try
			{
				store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
				store.Open(OpenFlags.ReadOnly);  
				X509Certificate2Collection collection = new X509Certificate2Collection(); 
				// A null or empty name skips the search, so the collection stays empty and the
				// not-found exception follows.
				if (!string.IsNullOrEmpty(subjectName))
				{
					collection = store.Certificates.Find(X509FindType.FindBySubjectDistinguishedName, subjectName, true);
				} 
				if (collection.Count > 1) throw new Exception("Multiple certificates were found for the subject name '" + subjectName + "'.");
				if (collection.Count < 1) throw new Exception("A valid certificate with the subject name '" + subjectName + "' was not found.");
				return collection[0];
			}
			finally
			{
				// Errors from closing the store are swallowed so that they cannot replace the
				// lookup's result or exception.
				try { store?.Close(); }
				catch { }
			}
		}
	}
}
