/*
 * Builds an X509SecurityToken from loosely typed arguments: either a single X509Certificate2, or a
 * certificate followed by a string.
 */
using System.IdentityModel.Tokens;
using System.Security.Cryptography.X509Certificates;

namespace TalraLio.Security.Identity.Factories
{
    public class X509SecurityTokenFactory : ISecurityTokenFactory
    {
        public SecurityToken Create(params object[] constructorParams)
		{
			if (constructorParams != null)
            {
                if (constructorParams.Length == 1 && constructorParams[0] is X509Certificate2)
                {
                    return new X509SecurityToken(constructorParams[0] as X509Certificate2);
                }

                if (constructorParams.Length == 2 && constructorParams[0] is X509Certificate2 && constructorParams[1] is string)
                {
                    return new X509SecurityToken(constructorParams[0] as X509Certificate2, constructorParams[1] as string);
                }     
            }

            // A null array, a wrong count or wrong types, such as (certificate, 5) or (string),
            // all end here with an ArgumentException.
            throw new System.ArgumentException("The supplied parameters for the creation of an X509SecurityToken are not supported", nameof(constructorParams));
        }
    }
}
