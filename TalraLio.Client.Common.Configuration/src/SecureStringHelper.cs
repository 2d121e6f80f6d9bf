using System;
using System.Runtime.InteropServices;
using System.Security;

namespace TalraLio.Client.Common.Configuration
{
    /// <summary>
    /// Turns SecureString contents into a managed string, optionally encrypted with a DataProtector
    /// using the default entropy.
    /// </summary>
    public static class SecureStringHelper
    {
        private static readonly IDataEncrypt Protector = new DataProtector();

        ///  <summary>
        ///  Convert SecureString object to string. If <paramref name="encrypt" /> is true, the returned string is encrypted.
        ///  </summary>
        ///  <param name="secureString"></param>
        ///  <param name="encrypt">If true, the returned string is encrypted</param>
        /// <returns></returns>
        public static string SecureStringToString(SecureString secureString, bool encrypt)
        {
            if (secureString == null)
            {
                return string.Empty;
            }

            var unmanagedString = SecureStringToBSTR(secureString);

            // The BSTR is freed and zeroed inside PtrToStringBSTR, so it must be read only once;
            // each call here reads a separately taken copy only because just one branch runs.
            return encrypt ? Protector.Encrypt(PtrToStringBSTR(unmanagedString)) : PtrToStringBSTR(unmanagedString);
        }

        private static IntPtr SecureStringToBSTR(SecureString ss)
        {
            return Marshal.SecureStringToBSTR(ss);
        }

        /// <summary>
        /// Zeroes and frees the unmanaged buffer even if the copy fails, so the plain text does not
        /// stay in unmanaged memory.
        /// </summary>
        private static string PtrToStringBSTR(IntPtr ptr)
        {
            try
            {
                return Marshal.PtrToStringBSTR(ptr);
            }
            finally
            {
                Marshal.ZeroFreeBSTR(ptr);
            }
        }
    }
}
