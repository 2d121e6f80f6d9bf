/*
 * Turns a deserialized Update message into flat lists, one per kind of item. XmlMessageContent is
 * the target of XmlSerializer: each section element may appear several times, and each appearance
 * becomes one group in an array. MessageContent takes that object in its constructor, creates
 * empty lists and copies each group's items into them in group order. A section missing from the
 * XML leaves its array null and its list empty. Property values are only read to build Priority
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using TalraLio.Client.API.Synchronisation.Collections;
using TalraLio.NetCommon;


namespace TalraLio.Client.API.Synchronisation
{
    /// <summary>
    /// Each section may repeat, so every collection is an array of groups that MessageContent
    /// flattens.
    /// </summary>
    [XmlRoot(ElementName = "Update", Namespace = "", IsNullable = false)]
    public class XmlMessageContent
    {
        /// <summary>
        /// Each propertyvalues element under the root becomes one array entry. When the element is
        /// absent, XmlSerializer leaves the property null, and MessageContent checks for that
        /// before reading it.
        /// </summary>
        [XmlElement("propertyvalues")]
        public PropertyValueCollection[] PropertyValueCollection { get; set; }

        [XmlElement("tasks")]
        public TaskCollection[] TaskCollection { get; set; }

        [XmlElement("folders")]
        public FolderCollection[] FolderCollection { get; set; }

        [XmlElement("languagesText")]
        public LanguageTextCollection[] LanguageTextCollection { get; set; }

        [XmlElement("folderObjects")]
        public FolderObjectCollection[] FolderObjectCollection { get; set; }

        /// <summary>
        /// The element name and property name differ here: productColumns elements fill
        /// ColumnCollection, whose items end up in MessageContent.Columns.
        /// </summary>
        [XmlElement("productColumns")]
        public ColumnCollection[] ColumnCollection { get; set; }

        [XmlElement("userRights")]
        public UserRightCollection[] UserRightCollection { get; set; }
    }

    /// <summary>
    /// Flat lists of everything in one Update; priorities come from property values rather than
    /// from a section of their own.
    /// </summary>
    public class MessageContent
    {
        /// <summary>
        /// The constructor fills these lists once. The private setters stop callers from replacing
        /// a list, but callers can still add or remove items in it.
        /// </summary>
        public List<Task> Tasks { get; private set; }
        public List<Folder> Folders { get; private set; }
        public List<LanguageText> LanguagesText { get; private set; }
        public List<FolderObject> FolderObjects { get; private set; }
        public List<Column> Columns { get; private set; }
        public List<UserRight> UserRights { get; private set; }
        public List<PropertyValue> PropertyValues { get; private set; }

        /// <summary>
        /// Filled only from property values whose property GUID matches the priority GUID, since
        /// the XML has no priority section.
        /// </summary>
        public List<Priority> Priorities { get; private set; }

        /// <summary>
        /// A fresh XmlMessageContent has every section null, so all lists built here start empty.
        /// </summary>
        public MessageContent()
            : this(new XmlMessageContent())
        {
        }

        /// <summary>
        /// Groups are read in array order, so items keep their document order within each section.
        /// For example, an Update with two tasks elements holding 2 and 3 tasks gives a Tasks list
        /// of 5 items, with the first group's tasks ahead of the second's.
        /// </summary>
        public MessageContent(XmlMessageContent content)
        {
            if (content == null)
            {
                throw new ArgumentNullException(nameof(content));
            }

            Tasks = new List<Task>();
            Folders = new List<Folder>();
            LanguagesText = new List<LanguageText>();
            FolderObjects = new List<FolderObject>();
            Columns = new List<Column>();
            UserRights = new List<UserRight>();
            Priorities = new List<Priority>();

            if (content.TaskCollection != null)
            {
                // A group with no items adds nothing, instead of failing on null.
                Tasks.AddRange(content.TaskCollection.SelectMany(x => x.Tasks ?? new Task[0]));
            }

            if (content.FolderCollection != null)
            {
                Folders.AddRange(content.FolderCollection.SelectMany(x => x.Folders ?? new Folder[0]));
                // Folder2 entries are added after all plain folders, so the list order is not the
                // document order.
                Folders.AddRange(content.FolderCollection.SelectMany(x => x.Folders2 ?? new Folder[0]));
            }

            if (content.LanguageTextCollection != null)
            {
                LanguagesText.AddRange(content.LanguageTextCollection.SelectMany(x => x.LanguagesText ?? new LanguageText[0]));
            }

            if (content.FolderObjectCollection != null)
            {
                FolderObjects.AddRange(content.FolderObjectCollection.SelectMany(x => x.FolderObjects ?? new FolderObject[0]));
            }

            if (content.ColumnCollection != null)
            {
                Columns.AddRange(content.ColumnCollection.SelectMany(x => x.Columns ?? new Column[0]));
            }

            if (content.UserRightCollection != null)
            {
                UserRights.AddRange(content.UserRightCollection.SelectMany(x => x.UserRights ?? new UserRight[0]));
            }

            if (content.PropertyValueCollection != null)
            {
                foreach (var propertyValueCollection in content.PropertyValueCollection)
                {
                    // As with the other sections, a group with no items adds nothing.
                    foreach (var property in propertyValueCollection.PropertyValues ?? Enumerable.Empty<PropertyValue>())
                    {
                        // Only property values for the priority property become priorities; all
                        // others are dropped.
                        if (property.PropertyGuid == WellKnownGuids.Priority)
                        {
                            // The numeric flags become booleans by comparison with zero, so any
                            // nonzero value, such as 1 or -1, reads as true. Id, colour, icon
                            // GUID, sort order and escalation type are copied unchanged, and the
                            // description GUID goes into DescriptionId.
                            Priorities.Add(new Priority()
                            {
                                Id = property.Id,
                                DescriptionId = property.DescriptionGuid,
                                Colour = property.Colour,
                                IconGuid = property.IconGuid,
                                Deleted = property.Deleted != 0,
                                SortOrder = property.SortOrder,
                                IsHighest = property.IsHighest != 0,
                                IsDefault = property.DefaultValue != 0,
                                IsDefaultDueBy = property.DefaultDueBy != 0,
                                EscalateType = property.EscalateType,
                            });
                        }
                    }
                }
            }
        }
    }
}
