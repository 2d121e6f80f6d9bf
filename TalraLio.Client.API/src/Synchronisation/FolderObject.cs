/*
 * Maps a Data.Model.FolderObject to a folderObject XML element, with each attribute delegating to
 * one wrapped model that the parameterless constructor creates. An implicit conversion hands that
 * same model out after deserialisation.
 */
using System;
using System.Xml.Serialization;
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Synchronisation
{
    [Serializable, XmlRoot(ElementName = "folderObject", Namespace = "", IsNullable = false)]
    public class FolderObject : IModelWrapper
    {
        private Data.Model.FolderObject _model;

        public FolderObject()
        {
            _model = new Data.Model.FolderObject();
        }

        [XmlAttribute("objectguid")]
        public Guid ObjectId
        {
            get { return _model.ObjectId; }
            set { _model.ObjectId = value; }
        }

        [XmlAttribute("sourcefolderGuid")]
        public Guid SourceId
        {
            get { return _model.FolderId; }
            // The sourcefolderGuid attribute is stored as the model's FolderId.
            set { _model.FolderId = value; }
        }

        [XmlAttribute("deleted")]
        public int Deleted
        {
            // Written as -1 or 0; any nonzero value read in means deleted.
            get { return _model.Deleted ? -1 : 0; }
            set { _model.Deleted = value != 0; }
        }

        public static implicit operator Data.Model.FolderObject(FolderObject folderObject)
        {
            return (Data.Model.FolderObject)folderObject.Model;
        }

        public IModel Model => _model;
    }
}
