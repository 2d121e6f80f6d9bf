/*
 * Byte-level encryption contract; disposing releases whatever the implementation holds.
 */
using System;

namespace TalraLio.Devices.Configuration.Encryption
{
    public interface IDataProtector : IDisposable
    {
        byte[] Encrypt(byte[] plainText);
        byte[] Decrypt(byte[] cipherText);
    }
}
