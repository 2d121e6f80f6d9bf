/*
 * Entity for a locally stored user logon record keyed by the string UserId. It holds a password
 * value, salt, user and company ids, type, locale, client instance id and tokens. Equality
 * compares every stored field, while the hash uses only UserGuid.
 */
using AutoMapper;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    [Table("UserData")]
    public class UserData : BaseModel
    {
        /// <summary>Failed offline logons (018 UserNameCredentialsManager); kept in memory only, its column was dropped.</summary>
        [NotMapped]
        public int FailedLocalLoginAttempts { get; set; }

        /// <summary>
        /// The key is a string, not a Guid; UserGuid is a separate column.
        /// </summary>
        [Key]
        public string UserId { get; set; }
        public string Password { get; set; }
        public Guid UserGuid { get; set; }
        public Guid? CompanyGuid { get; set; }
        public int UserType { get; set; }
        public int Locale { get; set; }
        public Guid SaltGuid { get; set; }

        public Guid ClientInstanceId { get; set; }

        public string Tokens { get; set; }
        [NotMapped]
        public bool Deleted { get { return false; } }

        public override object[] GetKey()
        { return new object[] { UserId }; }

        public override bool Equals(object obj)
        {
            // The pattern match rejects null and other types before any field is read.
            if (!(obj is UserData userData))
                return false;

            return UserId == userData.UserId && UserGuid == userData.UserGuid &&
                CompanyGuid == userData.CompanyGuid && UserType == userData.UserType &&
                Password == userData.Password && SaltGuid == userData.SaltGuid &&
                Locale == userData.Locale && ClientInstanceId == userData.ClientInstanceId &&
                Tokens == userData.Tokens;
        }

        /// <summary>
        /// Uses UserGuid alone, which Equals also compares, so equal records always share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return UserGuid.GetHashCode();
        }
    }
}
