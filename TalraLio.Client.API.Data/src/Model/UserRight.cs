using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    /// <summary>
    /// A non-database object that has been serialized that contains a collection of rights enabled against the user
    /// </summary>
    [Serializable]
    [Table(@"UserRights")]
    public class UserRight:BaseModel
    {
        /// <summary>
        /// The unqiue guid key name that represents the cached table within the database
        /// </summary>
        [Key,Column(@"Id")]
        public Guid Id { get; set; }

        /// <inheritdoc />
        public override object[] GetKey() { return new object[] { Id }; }
    }
}
