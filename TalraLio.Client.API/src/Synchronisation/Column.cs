/*
 * Exposes a Data.Model.Column to XmlSerializer as a productColumn element, with every property
 * reading from and writing to one wrapped model instead of holding its own state. The
 * parameterless constructor gives the serializer a fresh model to fill. The implicit conversions
 * wrap an existing model or hand the wrapped one back, so a deserialised element becomes a model
 * without copying. Boolean model fields travel as integers, and the right Guid travels as text.
 */
using System;
using System.Xml.Serialization;
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Synchronisation
{
    [Serializable, XmlRoot(ElementName = "productColumn", Namespace = "", IsNullable = false)]
    public class Column : IModelWrapper
    {
        /// <summary>
        /// Not readonly, so the conversion from a model can replace it in an object initializer;
        /// every property below delegates to it.
        /// </summary>
        private Data.Model.Column _model;

        public Column()
        {
            _model = new Data.Model.Column();
        }

        [XmlAttribute("guid")]
        public Guid Id
        {
            get { return _model.Id; }
            set { _model.Id = value; }
        }

        [XmlAttribute("folderType")]
        public int FolderType
        {
            get { return _model.FolderType; }
            set { _model.FolderType = value; }
        }

        [XmlAttribute("defaultcolumn")]
        public int DefaultColumn
        {
            // True is written as -1 and false as 0. On reading, any nonzero value counts as true,
            // so an attribute of 1 is written back out as -1.
            get { return _model.DefaultColumn ? -1 : 0; }
            set { _model.DefaultColumn = value != 0; }
        }

        [XmlAttribute("defaultWidth")]
        public int DefaultWidth
        {
            get { return _model.Width; }
            set { _model.Width = value; }
        }

        [XmlAttribute("minWidth")]
        public int MinWidth
        {
            get { return _model.MinWidth; }
            set { _model.MinWidth = value; }
        }

        [XmlAttribute("columnType")]
        public int ColumnType
        {
            get { return _model.ColumnType; }
            set { _model.ColumnType = value; }
        }

        [XmlAttribute("visible")]
        public int Visible
        {
            get { return _model.Visible ? -1 : 0; }
            set { _model.Visible = value != 0; }
        }

        [XmlAttribute("columnOrder")]
        public int Order
        {
            get { return _model.Order; }
            set { _model.Order = value; }
        }

        [XmlAttribute("deleted")]
        public int Deleted
        {
            get { return _model.Deleted ? -1 : 0; }
            set { _model.Deleted = value != 0; }
        }

        [XmlAttribute("right")]
        public string Right
        {
            // Always written as the Guid's text, so an empty attribute that was read in is not
            // written back as an empty string.
            get { return _model.Right.ToString(); }
            // An empty string maps to Guid.Empty. Any other text goes to the Guid constructor,
            // which throws for null or for text not in a Guid format.
            set { _model.Right = value == string.Empty ? Guid.Empty : new Guid(value); }
        }

        [XmlAttribute("minVersion")]
        public int MinimumVersion
        {
            get { return _model.MinimumVersion; }
            set { _model.MinimumVersion = value; }
        }

        [XmlAttribute("maxVersion")]
        public int MaximumVersion
        {
            get { return _model.MaximumVersion; }
            set { _model.MaximumVersion = value; }
        }

        [XmlAttribute("productCode")]
        public int ProductCode
        {
            get { return _model.ProductCode; }
            set { _model.ProductCode = value; }
        }

        [XmlAttribute("id")]
        public string ColumnIdentifier
        {
            get { return _model.ColumnIdentifier; }
            set { _model.ColumnIdentifier = value; }
        }

        [XmlAttribute("sourceId")]
        public string SourceIdentifier
        {
            get { return _model.SourceIdentifier; }
            set { _model.SourceIdentifier = value; }
        }

        [XmlAttribute("description")]
        public Guid Description
        {
            get { return _model.Description; }
            set { _model.Description = value; }
        }

        /// <summary>
        /// Hands out the wrapped instance itself, so later changes made through the wrapper still
        /// show up in it.
        /// </summary>
        /// <summary>Wraps an existing model (the one built from a sync response).</summary>
        public static implicit operator Column(Data.Model.Column model)
        {
            return new Column { _model = model };
        }

        public static implicit operator Data.Model.Column(Column column)
        {
            // The cast never fails because Model holds the wrapped Data.Model.Column. A null
            // wrapper throws NullReferenceException.
            return (Data.Model.Column)column.Model;
        }

        public IModel Model => _model;
    }
}
