/*
 * Directory user records share the abstract User base, whose identity is PrincipalGuid alone.
 * Equals, the equality and ordering operators, CompareTo and GetHashCode read only that value, so
 * a TalraLioUser and an AdUser with the same PrincipalGuid are equal. TalraLioUser and AdUser each
 * add their own template, department and status members, and TalraLioUser's constructors fill the
 * shared directory fields.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Core.ActiveDirectory
{
    #region User class

    [DataContract]
    public abstract class User : IComparable
    {
        [DataMember]
        public Guid PrincipalGuid { get; set; }

        [DataMember]
        public string Sid { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string Initials { get; set; }

        [DataMember]
        public string Surname { get; set; }

        [DataMember]
        public string EmailAddress { get; set; }

        [DataMember]
        public string JobTitle { get; set; }

        [DataMember]
        public string OfficeName { get; set; }

        public override bool Equals(object obj)
        {
            // Null and non-User objects are unequal; for a User the comparison goes through
            // operator ==.
            if (!(obj is User))
            {
                return false;
            }
            else
            {
                return this == (obj as User);
            }
        }

        /// <summary>
        /// Any non-User, null included, makes this return 1, so this instance sorts after it.
        /// </summary>
        public int CompareTo(Object obj)
        {
            if (!(obj is User))
            {
                return 1;
            }
            else
            {
                return PrincipalGuid.CompareTo(((User)obj).PrincipalGuid);
            }
        }

        /// <summary>
        /// Hashes the same GUID that equality compares, so equal users always produce equal hash
        /// codes.
        /// </summary>
        public override int GetHashCode()
        {
            return PrincipalGuid.GetHashCode();
        }

        /// <summary>
        /// == and != take null on either side: two nulls are equal. The ordering operators call
        /// CompareTo on the left operand, so it must not be null; the right operand may be null
        /// and then counts as smaller.
        /// </summary>
        public static bool operator ==(User first, User second)
        {
            if (ReferenceEquals(first, null))
                return ReferenceEquals(second, null);
            // first.CompareTo(null) returns 1, so a non-null user never equals null.
            return (first.CompareTo(second) == 0);
        }

        public static bool operator !=(User first, User second)
        {
            return !(first == second);
        }

        public static bool operator >(User first, User second)
        {
            return (first.CompareTo(second) > 0);
        }

        public static bool operator <(User first, User second)
        {
            return (first.CompareTo(second) < 0);
        }
    }

    #endregion

    #region TalraLioUser class

    [DataContract]
    public class TalraLioUser : User
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string TemplateName { get; set; }

        [DataMember]
        public string DepartmentName { get; set; }

        public TalraLioUser() { }

        /// <summary>
        /// Sets Id but not PrincipalGuid, which stays Guid.Empty, so users built this way all
        /// compare equal until PrincipalGuid is assigned. The template, department and old
        /// department names start as empty strings rather than null, and Status stays 0.
        /// </summary>
        public TalraLioUser(Guid guid, string displayName, string firstName, string surname, string initials,
            string description, string emailAddress, string jobTitle, string officeName)
        {
            this.Id = guid;
            this.DisplayName = displayName;
            this.FirstName = firstName;
            this.Surname = surname;
            this.Initials = initials;
            this.Description = description;
            this.EmailAddress = emailAddress;
            this.JobTitle = jobTitle;
            this.OfficeName = officeName;
            this.TemplateName = string.Empty;
            this.DepartmentName = string.Empty;
            this.OldDepartmentName = string.Empty;
        }

        /// <summary>
        /// Runs the shorter constructor first, then replaces its three empty strings with the given
        /// values, which may be null.
        /// </summary>
        public TalraLioUser(Guid guid, string displayName, string firstName, string surname, string initials, string description,
            string emailAddress, string jobTitle, string officeName, string departmentName,
            string templateName, string oldDepartmentName)
            : this(guid, displayName, firstName, surname, initials, description, emailAddress, jobTitle, officeName)
        {
            this.TemplateName = templateName;
            this.DepartmentName = departmentName;
            this.OldDepartmentName = oldDepartmentName;
        }

        [DataMember]
        public int Status { get; set; }

        [DataMember]
        public string OldDepartmentName { get; set; }

    }

    #endregion

    #region AdUser class

    /// <summary>
    /// Adds CommonName to the shared fields; its parameterless constructor leaves every member at
    /// its default.
    /// </summary>
    [DataContract]
    public class AdUser : User
    {
        [DataMember]
        public string CommonName { get; set; }

        [DataMember]
        public string TemplateName { get; set; }

        [DataMember]
        public string DepartmentName { get; set; }

        [DataMember]
        public int Status { get; set; }

        public AdUser() { }

    }

    #endregion
}
