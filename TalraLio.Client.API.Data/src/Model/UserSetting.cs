using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace TalraLio.Client.API.Data.Model
{
    /// <summary>
    /// Non model representation of the user settings retrieved from the api
    /// </summary>
    [Table(@"UserSettings")]
    public class UserSetting : BaseModel
    {
        #region PROPERTIES
        [Key, Column(@"Id")]
        public Guid Id { get; set; }

        /// <summary>
        /// [Column] with no name keeps the property name as the column name. Neither SettingKey nor
        /// SettingValue has a StringLength, and no unique index is declared, so the model does not
        /// prevent the same key appearing twice.
        /// </summary>
        [Column]
        public string SettingKey { get; set; }

        [Column]
        public string SettingValue { get; set; }

        /// <summary>
        /// Indicates if the setting is a 'UserSetting' or a 'SystemSetting'
        /// </summary>
        [Column]
        public int Type { get; set; }
        #endregion

        /// <summary>
        /// Defines the unique key
        /// </summary>
        /// <returns></returns>
        public override object[] GetKey() { return new object[] { Id }; }
    }
}
