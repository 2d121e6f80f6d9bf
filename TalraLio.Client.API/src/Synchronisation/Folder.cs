/*
 * Exposes a data-model folder as the XML element "folder" for the synchronisation message
 * serializer. Every attribute is read from or written to one wrapped model instance. Guid
 * references travel as strings and boolean flags as integers, so the property types here differ
 * from the model's.
 */
using System;
using System.Xml.Serialization;
using TalraLio.Client.API.Data.Model;
using TalraLio.NetCommon;


namespace TalraLio.Client.API.Synchronisation
{
    [Serializable]
    [XmlRoot(ElementName = "folder", Namespace = "", IsNullable = false)]
    public class Folder : IModelWrapper
    {
        /// <summary>
        /// The single backing instance is created in the constructor, and every setter writes
        /// straight through to it. The model handed out by Model or by the conversion therefore
        /// holds all deserialized attributes.
        /// </summary>
        private readonly TalraLio.Client.API.Data.Model.Folder _model;

        public Folder()
        {
            _model = new TalraLio.Client.API.Data.Model.Folder();
        }

        [XmlAttribute("guid")]
        public Guid Id
        {
            get { return _model.Id; }
            set { _model.Id = value; }
        }

        [XmlAttribute("parent")]
        public Guid ParentId
        {
            get { return _model.ParentId; }
            set { _model.ParentId = value; }
        }

        [XmlAttribute("owner")]
        public string OwnerId
        {
            // When the model has no owner this returns an empty string, because a null Guid?
            // formats as empty. On write, a null or empty attribute clears the owner, and any
            // other text must be a valid Guid or Guid.Parse throws FormatException.
            get { return _model.OwnerId.ToString(); }
            set { _model.OwnerId = (string.IsNullOrEmpty(value) ? (Guid?)null : Guid.Parse(value)); }
        }

        [XmlAttribute("name")]
        public string Name
        {
            get { return _model.Name; }
            set { _model.Name = value; }
        }

        [XmlAttribute("deleted")]
        public int Deleted
        {
            // Flags are written as -1 for true and 0 for false. On read any non-zero value counts
            // as true, so deleted="1" becomes true and is written back as -1. Visible and
            // UserFolder below follow the same rule.
            get { return (_model.Deleted ? -1 : 0); }
            set { _model.Deleted = value != 0; }
        }

        [XmlAttribute("visible")]
        public int Visible
        {
            get { return (_model.Visible ? -1 : 0); }
            set { _model.Visible = value != 0; }
        }

        [XmlAttribute("UserFolder")]
        public int UserFolder
        {
            get { return (_model.IsUserFolder ? -1 : 0); }
            set { _model.IsUserFolder = value != 0; }
        }

        [XmlAttribute("folderorder")]
        public int Order
        {
            get { return _model.Order; }
            set { _model.Order = value; }
        }

        [XmlAttribute("type")]
        public int Type
        {
            get { return _model.Type; }
            set { _model.Type = value; }
        }

        [XmlAttribute("companyguid")]
        public string CompanyGuid
        {
            get { return _model.CompanyId.ToString(); }
            set { _model.CompanyId = (string.IsNullOrEmpty(value) ? (Guid?)null : Guid.Parse(value)); }
        }


        /// <summary>
        /// Returns the same instance that Model exposes, so a change made through either one is
        /// visible in both.
        /// </summary>
        public static implicit operator TalraLio.Client.API.Data.Model.Folder(Folder folder)
        {
            return (TalraLio.Client.API.Data.Model.Folder)folder.Model;
        }

        public IModel Model
        {
            get { return _model; }
        }
    }
}
