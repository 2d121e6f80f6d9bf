/*
 * Reads server sync XML into client data-model objects and hands them back through
 * IModelWrapper.Model or an implicit conversion to the model type. Task implements
 * IXmlSerializable itself: it walks the current element's attributes one at a time, converts each
 * known name into a model field and keeps unknown names as custom attributes. For a deleted task
 * it stops once the id is known. UserRight relies on the standard serializer's attribute mapping
 * instead, with properties that write straight into a model owned by the wrapper. In both cases
 * the caller deserializes into the wrapper and then takes the model, which is the same object the
 * reader filled.
 */
namespace TalraLio.Client.API.Synchronisation
{
    using System;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using TalraLio.Client.API.Data.Model;
    using TalraLio.Client.API.Synchronisation.Helpers;
    using TalraLio.NetCommon;
    using TalraLio.Client.API.Extensions;

    /// <summary>
    /// Reads a server task element into a Data.Model.Task by hand, mapping each XML attribute to a
    /// model field; writing back is not supported.
    /// </summary>
    [XmlRoot(ElementName = "task", Namespace = "", IsNullable = false)]
    public class Task : IXmlSerializable, IModelWrapper
    {
        /// <summary>
        /// One model instance per wrapper and the field is never replaced. If ReadXml runs twice on
        /// the same wrapper, fields present in the second element overwrite the first, and custom
        /// attributes from both reads accumulate.
        /// </summary>
        private readonly TalraLio.Client.API.Data.Model.Task _model;

        /// <summary>
        /// The model starts with every field at its default. Any attribute the element lacks, or
        /// that an empty-value check below skips, keeps that default.
        /// </summary>
        public Task() { _model = new TalraLio.Client.API.Data.Model.Task(); }

        #region IXmlSerializable Members

        /// <summary>
        /// Returning null follows the IXmlSerializable convention of supplying no schema.
        /// </summary>
        public XmlSchema GetSchema() { return null; }

        /// <summary>
        /// Attributes are read in document order, so a later attribute can depend on what an
        /// earlier one set, as the deleted check below does.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            // A single MD5 instance is created per ReadXml call, used only by the timestamp case,
            // and disposed when reading ends. It is disposed even if a parse below throws part way
            // through.
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                // The caller must leave the reader on the task element's start tag, because
                // AttributeCount and MoveToAttribute refer to the current element. On an element
                // with no attributes the loop does nothing and the model stays at its defaults
                // apart from DoCommit.
                for (int attributeIndex = 0; attributeIndex < reader.AttributeCount; attributeIndex++)
                {
                    // Moving by index rather than by name lets every attribute be visited in
                    // document order, including ones this switch does not know.
                    reader.MoveToAttribute(attributeIndex);
                    // The match is exact and case-sensitive. A name such as "lockuser" does not
                    // hit the "lockUser" case and falls through to the custom attribute default,
                    // which is why both "elementType" and "elementtype" are listed further down.
                    switch (reader.Name)
                    {
                        // The guid parse accepts any format the Guid string constructor accepts,
                        // for example with or without braces and hyphens.
                        case "guid":
                            // new Guid throws FormatException on a malformed value, which aborts
                            // reading the whole task.
                            _model.Id = new Guid(reader.Value);
                            break;
                        case "deleted":
                            // Here "1" means true, while taskcopied and open below treat "-1" as
                            // true; each flag must keep its own encoding.
                            _model.Deleted = reader.Value == "1";
                            break;
                        case "title":
                            _model.Title = reader.Value;
                            break;
                        case "author":
                            // The guid attributes from here through priorityguid are parsed
                            // without an empty-value check. An empty author, stateguid,
                            // workflowguid or similar therefore throws FormatException and stops
                            // the read.
                            _model.Author = new Guid(reader.Value);
                            break;
                        case "authorname":
                            _model.AuthorName = reader.Value;
                            break;
                        case "authorjobtitle":
                            _model.AuthorJobTitle = reader.Value;
                            break;
                        case "authordepartmentname":
                            _model.AuthorDepartmentName = reader.Value;
                            break;
                        case "authordepartmentid":
                            // The parsed guid is wrapped as a nullable. A present attribute always
                            // gives a value; the field can only stay null when the attribute is
                            // absent.
                            _model.AuthorDepartmentId = new Nullable<Guid>(new Guid(reader.Value));
                            break;
                        case "stateguid":
                            _model.State = new Guid(reader.Value);
                            break;
                        case "workflowguid":
                            _model.Workflow = new Guid(reader.Value);
                            break;
                        case "workflowstepguid":
                            _model.WorkflowStep = new Guid(reader.Value);
                            break;
                        case "priorityguid":
                            _model.Priority = new Nullable<Guid>(new Guid(reader.Value));
                            break;
                        // This is the first case with the empty-value guard, and every case after
                        // it until the discard list has the same guard.
                        case "lockUser":
                            // Empty values are skipped here and below so that the model keeps its
                            // previous or default value.
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                _model.LockedByName = reader.Value;                                
                            }
                            break;
                        case "lockUserGuid":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                // Here the guard matters, because new Guid on an empty string
                                // would throw rather than leave LockedBy null.
                                _model.LockedBy = new Nullable<Guid>(new Guid(reader.Value));
                            }
                            break;
                        case "completionDate":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                // The value is an OLE Automation date parsed as a double with a UK
                                // number format, so 45000.5 is midday on that day.
                                _model.Completed = DateTime.FromOADate(reader.Value.ParseToUkDouble());
                            }
                            break;
                        case "lengthlong":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                // int.Parse uses the current culture and throws on non-numeric
                                // text or on values beyond the Int32 range. The same applies to
                                // positionlong, TaskType, effortestimate and referenceid.
                                _model.Length = int.Parse(reader.Value);
                            }
                            break;
                        case "positionlong":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                _model.Position = int.Parse(reader.Value);
                            }
                            break;
                        case "submittedby":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                _model.SubmittedBy = new Guid(reader.Value);
                            }
                            break;
                        case "submittedbyname":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                _model.SubmittedByName = reader.Value;
                            }
                            break;
                        case "priorityEscalate":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                _model.PriorityEscalate = DateTime.FromOADate(reader.Value.ParseToUkDouble());
                            }
                            break;
                        case "requiredby":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {                                
                                _model.RequiredBy = DateTime.FromOADate(reader.Value.ParseToUkDouble());
                            }
                            break;
                        case "companyguid":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                // A malformed non-empty company guid throws here, unlike
                                // profiling_documenttype, which uses TryParse.
                                var companyId = new Guid(reader.Value);
                                // An empty company guid leaves CompanyId unchanged rather than
                                // clearing it.
                                if (companyId != Guid.Empty)
                                {
                                    _model.CompanyId = companyId;
                                }
                            }
                            break;
                        case "escalateindicator":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                // byte.Parse limits the indicator to 0 through 255, so "300"
                                // throws OverflowException and "-1" cannot be stored.
                                _model.EscalateIndicator = byte.Parse(reader.Value);
                            }
                            break;
                        case "confidential":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                // Any value other than "0" counts as confidential, unlike the
                                // flags that need exactly "1".
                                _model.Confidential = reader.Value != "0";
                            }
                            break;
                        case "startby":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                _model.StartBy = DateTime.FromOADate(reader.Value.ParseToUkDouble());
                            }
                            break;
                        case "profiling_documenttype":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                // TryParse is used so a bad work type value is ignored instead of
                                // failing the whole task.
                                if (Guid.TryParse(reader.Value, out var workTypeId))
                                {
                                    // A value that fails TryParse leaves WorkType at whatever it
                                    // held before, not cleared.
                                    _model.WorkType = workTypeId;
                                }
                            }
                            break;
                        case "autogeneratedtitle":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                _model.AutoGeneratedTitle = reader.Value == "1";
                            }
                            break;
                        case "autogeneratedeffortestimate":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                _model.AutoGeneratedEffortEstimate = reader.Value == "1";
                            }
                            break;
                        case "useforcorrections":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                _model.UseForCorrections = reader.Value == "1";
                            }
                            break;
                        case "stepdescriptionguid":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                _model.StepDescriptionId = new Guid(reader.Value);
                            }
                            break;
                        case "TaskType":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                _model.TaskType = int.Parse(reader.Value);
                            }
                            break;
                        case "speechrecognitionicon":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                _model.TranscriptionIconId = new Guid(reader.Value);
                            }
                            break;
                        case "effortestimate":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                _model.EffortEstimate = int.Parse(reader.Value);
                            }
                            break;
                        case "profilingsourceid":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                // A non-empty but unparsable profiling source id is ignored and
                                // ProfilingSourceId stays null.
                                if (Guid.TryParse(reader.Value, out var profilingSourceId))
                                {
                                    _model.ProfilingSourceId = new Guid?(profilingSourceId);
                                }
                            }
                            break;
                        case "referenceid":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                _model.ReferenceId = int.Parse(reader.Value);
                            }
                            break;
                        case "workflowsteptextid":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                _model.StepTextId = new Guid(reader.Value);
                            }
                            break;
                        case "clientsentdate":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                // The parse keeps the sender's offset; the local clock time and
                                // the offset in minutes are stored apart, so "+01:00" gives 60.
                                var timestamp = DateTimeOffset.Parse(reader.Value, System.Globalization.CultureInfo.InvariantCulture);

                                // DateTime here is the clock time as written at the sender's
                                // offset, not converted to UTC. Together with SentOffset the
                                // original instant can be rebuilt; for example "-05:30" stores
                                // -330.
                                _model.Sent      = timestamp.DateTime;
                                _model.SentOffset = (int)timestamp.Offset.TotalMinutes;
                            }
                            break;
                        case "clientcreationdate":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                // Parsing uses the invariant culture, so the text format does not
                                // vary with machine settings. Text without an offset is read with
                                // the local machine's offset, which then lands in CreatedOffset.
                                var timestamp = DateTimeOffset.Parse(reader.Value, System.Globalization.CultureInfo.InvariantCulture);

                                // This uses the same split as clientsentdate: the local clock time
                                // and the offset in minutes are stored separately.
                                _model.Created      = timestamp.DateTime;
                                _model.CreatedOffset = (int)timestamp.Offset.TotalMinutes;
                            }
                            break;
                        case "taskcopied":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                _model.Copied = reader.Value == "-1";
                            }
                            break;
                        case "open":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                _model.Open = reader.Value == "-1";
                            }
                            break;
                        case "attacheddocicon":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                // An unparsable icon guid leaves HasAttachment unchanged. Only a
                                // parsable guid decides the flag, true or false.
                                if (Guid.TryParse(reader.Value, out var wellKnownGuid))
                                {
                                    // True only when the icon guid equals the well-known
                                    // attachment icon; any other guid sets false.
                                    _model.HasAttachment = WellKnownGuids.TaskAttachmentIcon.Equals(wellKnownGuid);
                                }
                            }
                            break;
                        case "deadlinestatetextid":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                if (Guid.TryParse(reader.Value, out var deadlineStateTextId))
                                {
                                    // As with profilingsourceid, TryParse means a bad value never
                                    // aborts the task.
                                    _model.DeadlineStateTextId = new Guid?(deadlineStateTextId);
                                }
                            }
                            break;
                        case "createdby":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                _model.CreatedBy = new Guid(reader.Value);
                            }
                            break;
                        case "hascomments":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                _model.HasComments = reader.Value == "1";
                            }
                            break;
                        case "grouptaskidentifier":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                _model.GroupTaskIdentifier = reader.Value;
                            }
                            break;
                        case "auxfiletimestamp":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                // Convert.ToInt64 parses with the current culture and throws
                                // FormatException or OverflowException on bad or too-large text.
                                _model.AuxFileTimestamp = Convert.ToInt64(reader.Value);
                            }
                            break;
                        case "workflowsetbyuser":
                            if (!string.IsNullOrEmpty(reader.Value))
                            {
                                _model.WorkflowSetByUser = reader.Value == "1";
                            }
                            break;
                        case "timestamp":
                            // The shared md5 instance from the using block is passed in, so no
                            // hash object is created per attribute.
                            if (!string.IsNullOrEmpty(reader.Value))
                            {                                
                                // The ETag is the MD5 of the raw timestamp bytes, wrapped in
                                // double quotes as the HTTP entity tag format needs.
                                _model.ETag = $"\"{TimestampConverter.ToETag(md5, reader.Value)}\"";
                            }
                            break;
                        // These attributes are known but deliberately dropped, so they never reach
                        // CustomAttributes.
                        case "locked":                            
                        // Each listed name matches a single label, so none of these cases sets any
                        // model field.
                        case "destination":                            
                        case "description":                            
                        case "stateEscalate":                            
                        case "matternumber":                            
                        case "confidentialicon":                            
                        case "filerequired":                            
                        case "physicalfileicon":                            
                        case "DocumentType":                            
                        case "position":                            
                        case "DocumentID":                            
                        case "documentdatabase":                            
                        case "documentcategory":                            
                        case "documentauthor":                            
                        case "clientref":                            
                        case "taskcopiedicon":                            
                        case "customdestination":                            
                        case "customdestinationname":                            
                        case "confidentialtitle":                            
                        case "confidentialsend":                            
                        case "customdestinationowner":                            
                        case "customdestinationisuser":                            
                        case "hastranscriptiontext":                            
                        case "bhffilepath":                            
                        case "length":                            
                        case "profiling_session_id":                            
                        case "profiling_item_id":                            
                        case "elementType":                            
                        // Both casings are listed because the switch compares names exactly.
                        case "elementtype":                            
                        case "created":
                        case "mergeactioned":
                            break;
                        default:
                            // Any unrecognised attribute is kept as a custom attribute by name and
                            // value, and duplicates are added again.
                            _model.CustomAttributes.Add(new TaskCustomAttribute
                            {
                                Name  = reader.Name,
                                Value = reader.Value,
                            });
                            break;
                    }

                    // Once a deleted task has its id, no more attributes are read, because only
                    // the id matters for a deletion.
                    if (_model.Deleted && _model.Id != Guid.Empty)
                        break;
                }

                // Custom attributes are tied to the task id only for live tasks, after the id has
                // been read.
                if (!_model.Deleted)
                {
                    // This runs after the loop, so the id is linked even when the guid attribute
                    // came after the custom attributes. Deleted tasks are skipped because the loop
                    // may have stopped early.
                    _model.CustomAttributes.ForEach(ca => ca.TaskId = _model.Id);
                }

                // The flag is cleared on every read, deleted or not, after all other fields are
                // set.
                _model.DoCommit = false;
                // This moves the reader past the task element, which IXmlSerializable.ReadXml must
                // do so the next element is read correctly.
                reader.Read();
            }
        }

        /// <summary>
        /// Serializing this wrapper with XmlSerializer throws NotSupportedException, so it can only
        /// be used for reading.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer) { throw new NotSupportedException(); }

        #endregion

        /// <summary>
        /// The cast cannot fail, because Model always returns the Data.Model.Task created in the
        /// constructor.
        /// </summary>
        public static implicit operator Data.Model.Task(Task task) { return (Data.Model.Task)task.Model; }

        /// <summary>
        /// The property returns the live model instance rather than a copy, so changes made through
        /// it are seen by every holder of the wrapper.
        /// </summary>
        public IModel Model => _model;

        
    }

    /// <summary>
    /// Unlike Task, this wrapper is filled by the standard serializer through its attribute-mapped
    /// properties.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "userRight", Namespace = "", IsNullable = false)]
    public class UserRight : IModelWrapper
    {
        /// <summary>
        /// The model is created before the serializer sets any property, because the Right and
        /// Deleted setters write straight into it.
        /// </summary>
        public UserRight()
        {
            _model = new Data.Model.UserRight();
        }

        /// <summary>
        /// This is typed as IModel; the implicit operator below recovers the concrete UserRight
        /// model.
        /// </summary>
        public IModel Model => _model;

        private Data.Model.UserRight _model;
        /// <summary>
        /// The user guid lives on the wrapper, not the model. Nothing shown copies it into
        /// Data.Model.UserRight, so it is reachable only through UserGuid.
        /// </summary>
        private Guid _userGuid;

        /// <summary>
        /// The serializer fills this from the "user" attribute. A value that is not a valid guid
        /// makes deserialization throw.
        /// </summary>
        [XmlAttribute("user")]
        public Guid UserGuid
        {
            get { return _userGuid; }
            set { _userGuid = value; }
        }

        [XmlAttribute("right")]
        public Guid Right
        {
            get { return _model.Id; }
            // The right guid from the wire becomes the model's Id, so the model is identified by
            // the right itself, not by the pair of user and right.
            set { _model.Id = value; }
        }

        /// <summary>
        /// The wire format uses -1 for deleted and 0 for not deleted; any non-zero value read in
        /// counts as deleted.
        /// </summary>
        [XmlAttribute("deleted")]
        public int Deleted
        {
            // For example, reading deleted="1" sets the model's Deleted to true, and this getter
            // then gives back -1, not 1.
            get { return _model.Deleted ? -1 : 0; }
            // Any non-zero value, positive or negative, counts as deleted, and only 0 sets the
            // flag false.
            set { _model.Deleted = value != 0; }
        }

        /// <summary>
        /// The as-cast always succeeds here, because _model is only ever assigned a
        /// Data.Model.UserRight in the constructor.
        /// </summary>
        public static implicit operator Data.Model.UserRight(UserRight userRight) { return userRight.Model as Data.Model.UserRight; }
    }
}
