/*
 * Data-contract model of an OAuth token response that maps snake_case member names such as
 * access_token and refresh_token onto C# properties.
 */
using System.Runtime.Serialization;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Models
{
    [DataContract]
    public class AuthenticationToken
    {
        [DataMember(Name = "access_token")]
        public string AccessToken { get; set; }

        [DataMember(Name = "token_type")]
        public string TokenType { get; set; }
        
        [DataMember(Name = "scope")]
        public string Scope { get; set; }

        [DataMember(Name = "refresh_token")]
        public string RefreshToken { get; set; }

        /// <summary>
        /// In OAuth 2.0, expires_in is a lifetime counted from issue, not an absolute time.
        /// </summary>
        [DataMember(Name = "expires_in")]
        public int Expiration { get; set; }
    }
}
