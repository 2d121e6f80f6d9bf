/*
 * A data protector whose symmetric algorithm can be read and whose key and IV can be read or set.
 */
using System.Security.Cryptography;

namespace TalraLio.Client.API.Common.Encryption
{
    public interface IDataProtectorSymmetric : IDataProtector
    {
        SymmetricAlgorithm Algorithm { get; }
        byte[] Key { get; set; }
        byte[] IV { get; set; }
    }
}
