/*
 * Encrypts and decrypts data either as raw bytes or as strings, and can be disposed.
 */
using System;

namespace TalraLio.Client.API.Common.Encryption
{
    public interface IDataProtector : IDisposable
    {
        byte[] Encrypt(byte[] plainText);
        byte[] Decrypt(byte[] cipherText);

        string Encrypt(string plainText);
        string Decrypt(string cipherText);
    }
}
