/*
 * Immutable pair of a token string and its expiry time, both set only through the constructor.
 */
using System;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Utility
{
    public class AuthToken
    {
        public AuthToken(string token, DateTime expires)
        {
            Token = token;
            Expires = expires;
        }

        public string Token { get; private set; }

        public DateTime Expires { get; private set; }
    }
}
