/*
 * Creates crypto stream wrappers that decrypt while reading from a given stream or encrypt while
 * writing to it.
 */
using System.IO;
using System.Security.Cryptography;

namespace TalraLio.Client.API.Common.Encryption
{
    public interface ICryptoStreamProvider
    {
        ICryptoStreamWrapper CreateInputStream(Stream inputStream, ICryptoTransform transform);
        ICryptoStreamWrapper CreateOutputStream(Stream outputStream, ICryptoTransform transform);
    }
}
