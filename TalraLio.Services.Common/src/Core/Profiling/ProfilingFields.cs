/*
 * Describes profiling fields that share ProfilingFieldBase, which holds a label, a visibility
 * flag, a required flag and an optional position in a title. Each subclass returns a fixed
 * identifier string from GetID. DocumentTypeField holds a list of document types that it can sort
 * by display name. ParentNameField holds parent names that each carry their own child names.
 * NotesField and ChildNameField add nothing but their identifiers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Core.Profiling
{
    #region ProfilingFieldBase class

    [Serializable]
    public abstract class ProfilingFieldBase : IProfilingField
    {
        [DataMember]
        public string LabelText;

        [DataMember]
        public bool Visible;

        [DataMember]
        public bool Required;

        [DataMember]
        public int? PositionInTitle;

        /// <summary>
        /// New fields start visible and optional, with PositionInTitle null.
        /// </summary>
        protected ProfilingFieldBase()
        {
            Visible = true;
            Required = false;
        }

        public abstract string GetID();
    }

    #endregion
    #region DocumentTypeField class

    [DataContract]
    public class DocumentTypeField : ProfilingFieldBase
    {
        [DataMember]
        public List<ProfilingDocumentType> DocumentTypes;

        /// <summary>
        /// The list starts empty in code; deserialisation does not run this constructor, so a list
        /// missing from the data stays null.
        /// </summary>
        public DocumentTypeField()
        {
            DocumentTypes = new List<ProfilingDocumentType>();
        }

        // Sorts document types by their displayname
        public void SortDocumentTypes()
        {
            // String.CompareTo compares using the current culture, and List.Sort is unstable, so
            // items with equal names may swap places. A null displayName on the left operand
            // throws.
            DocumentTypes.Sort(
                delegate(ProfilingDocumentType x,
                         ProfilingDocumentType y)
                {
                    return x.displayName.CompareTo(y.displayName);
                });
        }

        public override string GetID()
        {
            return "profiling_documenttype";
        }
    }

    #endregion
    #region ParentNameField class

    [DataContract]
    public class ParentNameField : ProfilingFieldBase
    {
        [DataMember]
        public List<ParentName> ParentNames;

        public ParentNameField()
        {
            ParentNames = new List<ParentName>();
            Visible = true;
        }

        public override string GetID()
        {
            return "profiling_parentname";
        }
    }

    #endregion
    #region ParentName class

    [DataContract]
    public class ParentName
    {
        [DataMember]
        public string ValueText;

        [DataMember]
        public List<string> ChildNames;

        public ParentName()
        {
            ChildNames = new List<string>();
        }

        /// <summary>
        /// Returns ValueText as it is, which may be null.
        /// </summary>
        public override string ToString()
        {
            return ValueText;
        }
    }

    #endregion
    #region NotesField class

    [DataContract]
    public class NotesField : ProfilingFieldBase
    {
        public override string GetID()
        {
            return "profiling_notes";
        }
    }

    #endregion
    #region ChildNameField class

    [DataContract]
    public class ChildNameField : ProfilingFieldBase
    {
        public override string GetID()
        {
            return "profiling_childname";
        }
    }

    #endregion
}
