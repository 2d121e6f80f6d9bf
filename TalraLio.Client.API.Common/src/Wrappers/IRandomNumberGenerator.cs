/*
 * Fills a byte array with random bytes, optionally with no zero bytes.
 */
namespace TalraLio.Client.API.Common.Wrappers
{
    public interface IRandomNumberGenerator
    {
        void GetBytes(byte[] data);
        void GetNonZeroBytes(byte[] data);
    }
}
