/*
 * Maps a Data.Model.LanguageText to a languageText XML element, with every attribute reading and
 * writing one wrapped model. An implicit conversion hands that model out once the serializer has
 * filled it.
 */
using System;
using System.Xml.Serialization;
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Synchronisation
{
    [Serializable, XmlRoot(ElementName = "languageText", Namespace = "", IsNullable = false)]
    public class LanguageText : IModelWrapper
    {
        /// <summary>
        /// Readonly and set only by the constructor, so unlike Column there is no conversion that
        /// wraps an existing model.
        /// </summary>
        private readonly Data.Model.LanguageText _model;

        public LanguageText()
        {
            _model = new Data.Model.LanguageText();
        }

        [XmlAttribute("guid")]
        public Guid Id
        {
            get { return _model.Id; }
            set { _model.Id = value; }
        }

        [XmlAttribute("locale")]
        public int Locale
        {
            get { return _model.Locale; }
            set { _model.Locale = value; }
        }

        [XmlAttribute("text")]
        public string Text
        {
            get { return _model.Text; }
            set { _model.Text = value; }
        }

        [XmlAttribute("deleted")]
        public int Deleted
        {
            // Travels as -1 or 0; any nonzero input reads as true.
            get { return _model.Deleted ? -1 : 0; }
            set { _model.Deleted = value != 0; }
        }

        public static implicit operator Data.Model.LanguageText(LanguageText languageText)
        {
            return (Data.Model.LanguageText)languageText.Model;
        }

        public IModel Model => _model;
    }
}
