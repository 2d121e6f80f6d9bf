/*
 * Holds the access, identity and refresh tokens with an optional expiry time; IsEmpty reports
 * whether the container carries usable tokens.
 */
using System;

namespace TalraLio.Core.Credentials
{
    public interface ITokenContainer
    {
        string AccessToken
        {
            get;
        }

        string IdentityToken
        {
            get;
        }

        string RefreshToken
        {
            get;
        }

        DateTime? ExpiryDate
        {
            get;
        }

        bool IsEmpty();
    }
}
