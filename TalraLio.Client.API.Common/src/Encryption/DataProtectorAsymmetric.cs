/*
 * Loads an asymmetric key from the XML text an IKeyProvider returns, at construction time, so a
 * subclass only supplies the encrypt and decrypt calls; disposal clears the key.
 */
using System;
using System.Security.Cryptography;

namespace TalraLio.Client.API.Common.Encryption
{
    public abstract class DataProtectorAsymmetric : DataProtectorBase
    {
        protected readonly AsymmetricAlgorithm _algorithm;

        protected DataProtectorAsymmetric(AsymmetricAlgorithm algorithm, IKeyProvider keyProvider)
        {
            if (algorithm == null)
            {
                throw new ArgumentNullException(nameof(algorithm));
            }

            if (keyProvider == null)
            {
                throw new ArgumentNullException(nameof(keyProvider));
            }

            _algorithm = algorithm;
            // FromXmlString throws here if the text isn't a valid key for this algorithm.
            _algorithm.FromXmlString(keyProvider.GetKey());
        }

        public override void Dispose()
        {
            _algorithm.Clear();
        }
    }
}
