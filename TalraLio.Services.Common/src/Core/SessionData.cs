using System;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
    /// <summary>
    /// This class represents the general information required about a session.
    /// </summary>
    [DataContract]
    public class SessionData
    {
        ///<summary>
        ///The Guid of the session.
        ///</summary>
        [DataMember]
        public string sessionId;
        ///<summary>
        ///The Name of the session.
        ///</summary>
        [DataMember]
        public string name;
        ///<summary>
        ///The Date and time of the session.
        ///</summary>
        [DataMember]
        public DateTime date;

        /// <summary>
        /// Hash uses the same case-insensitive comparison as Equals, so ids
        /// differing only in case compare equal and hash alike in dictionaries and sets.
        /// </summary>
        public override int GetHashCode()
        {
            return sessionId != null ? StringComparer.InvariantCultureIgnoreCase.GetHashCode(sessionId) : base.GetHashCode();
        }

        /// <summary>
        /// With a null sessionId only reference equality applies; otherwise ids compare
        /// case-insensitively, for example "ABC" equals "abc".
        /// </summary>
        public override bool Equals(object obj)
        {
            if (sessionId == null) return base.Equals(obj);

            var other = obj as SessionData;
            return other != null && sessionId.Equals(other.sessionId, StringComparison.InvariantCultureIgnoreCase);
        }
    }

    /// <summary>
    /// This class represents the general information required about a session field data.
    /// </summary>
    [DataContract]
    public class SessionFieldData
    {
        ///<summary>
        ///The Guid of the session field data.
        ///</summary>
        [DataMember]
        public string fieldId;
        ///<summary>
        ///The display name of the session field data.
        ///</summary>
        [DataMember]
        public string displayName;
        ///<summary>
        ///The custom attribute of the session field data.
        ///</summary>
        [DataMember]
        public string customAttributeName;
        ///<summary>
        ///The sort order of the session field data.
        ///</summary>
        [DataMember]
        public int columnOrder;
        ///<summary>
        ///Whether the session field data is at the session level.
        ///</summary>
        [DataMember]
        public bool isSessionLevel;

        /// <summary>
        /// The field's encryption mode
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = true)]
        public int encryptionMode;

        /// <summary>
        /// Comparer for column ordering of session fields
        /// </summary>
        /// <param name="x">Left hand side value to compare</param>
        /// <param name="y">Right hand side value to compare</param>
        /// <returns>Returns negative value if x should be sorted before y or positive value if x should be sorted after y</returns>
        public static int CompareFieldsByColumnOrder(SessionFieldData x, SessionFieldData y)
        {
            // Subtraction can overflow for extreme orders, e.g. int.MinValue minus 1 wraps to a
            // positive result; fine for ordinary small column orders.
            return x.columnOrder - y.columnOrder;
        }
    }

    /// <summary>
    /// This class represents the general information about a session item.
    /// </summary>
    [DataContract]
    public class SessionItemData
    {
        ///<summary>
        ///The Guid of the session where the item belongs to.
        ///</summary>
        [DataMember]
        public string sessionId;
        ///<summary>
        ///The Guid of the item.
        ///</summary>
        [DataMember]
        public string itemId;
        
        ///<summary>
        ///The values of an of the session item.
        ///</summary>
        ///Session Level Attributes, and User Columns
        [DataMember]
        public System.Collections.Generic.List<SessionItemValueData> itemValues;
        /// <summary>
        /// Names of the users attached to this item.
        /// </summary>
        [DataMember]
        public System.Collections.Generic.List<string> users;

        /// <summary>
        /// Both lists start empty, so a newly built item never has null collections.
        /// </summary>
        public SessionItemData()
        {
            this.itemValues = new System.Collections.Generic.List<SessionItemValueData>();
            this.users = new System.Collections.Generic.List<string>();
        }
    }
    /// <summary>
    /// This class holds the general information about the session item values.
    /// </summary>
    [DataContract]
    public class SessionItemValueData
    {
        ///<summary>
        ///The Guid of the session
        ///</summary>
        [DataMember]
        public string sessionId;
        ///<summary>
        ///The Guid of the item.
        ///</summary>
        [DataMember]
        public string itemId;
        ///<summary>
        ///The Guid of the field.
        ///</summary>
        [DataMember]
        public string fieldId;
        ///<summary>
        ///The value of the field.
        ///</summary>
        [DataMember]
        public string fieldValue;
    }
}
