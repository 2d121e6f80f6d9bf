/*
 * Entity for one localized text row in LanguagesText, keyed by Id and holding up to 2000
 * characters. ToString returns the text itself, so an instance can be shown directly wherever a
 * string is expected.
 */
using AutoMapper;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    [Serializable]
    [Table("LanguagesText")]
    public class LanguageText : BaseModel
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the LanguagesTextId.
        /// </summary>
        [Key]
        [Column("Id")]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the Text.
        /// </summary>
        [Column("LanguageText")]
        [StringLength(2000)]
        public string Text { get; set; }

        #endregion

        #region Not Mapped Properties
        /// <summary>
        /// Locale is kept in memory only; the table holds just Id and the text.
        /// </summary>
        [NotMapped]
        public int Locale { get; set; }

        #endregion

        public override object[] GetKey()
        { return new object[] { Id }; }

        /// <summary>
        /// Returns null when Text is unset.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
