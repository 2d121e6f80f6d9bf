/*
 * Wraps a CustomControl model for binding. It exposes the model's name, description, icon and
 * preview URLs, parses the model's Fields JSON into an observable collection of
 * CustomControlFieldViewModel, and builds a string dictionary of control properties from the
 * model. The constructor runs Initialise, which parses the fields first, setting
 * IsCustomControlValid, and then rebuilds ControlProperties. SetCustomControlFieldsProperty can
 * later write the serialized Fields back into that same dictionary. A Required change on any
 * parsed field is forwarded as an UpdateFieldsEvent through the event aggregator, keyed by this
 * control's Id.
 */
namespace TalraLio.Client.Forms.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows;
    using TalraLio.Client.API.Model;
    using TalraLio.Client.API.Serialization;
    using TalraLio.Client.Common.Infrastructure.Forms;
    using TalraLio.Client.Forms.DesignerEvents;
    using TalraLio.Client.Forms.Interfaces;
    using static TalraLio.NetCommon.Forms;
    using TalraLio.Services.Common.Extensions;
    using Microsoft.Practices.Prism.Mvvm;
    using Microsoft.Practices.Prism.PubSubEvents;
    using Properties;

    /// <summary>
    /// Field view model for custom controls
    /// </summary>
    public class CustomControlViewModel : BindableBase, Forms.Interfaces.ICustomControlViewModel
    {
        /// <summary>
        /// Pack URI of the icon resource that Icon returns whenever the model's IconUrl is null or
        /// relative, so a relative "icons/x.png" falls back to this image; PreviewImage returns
        /// null in the same two cases instead.
        /// </summary>
        private const string DefaultCustomControlIcon = "pack://application:,,,/TalraLio.Client.NowDesigner.Infrastructure;component/Resources/CustomControl.png";
        /// <summary>
        /// Id, Name, Description, Icon, PreviewImage, SandboxOptions and FieldName read through to
        /// this model on every access, so changes to the model show on the next read but raise no
        /// PropertyChanged.
        /// </summary>
        private readonly CustomControl _customControl;
        private readonly IJsonSerializer _jsonSerializer;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Backing store for ControlProperties; the same instance lives as long as this object and
        /// is only cleared, refilled or updated by key, never replaced, so references handed out by
        /// the getter stay current.
        /// </summary>
        private readonly IDictionary<string, string> _controlProperties;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomControlViewModel"/> class.
        /// </summary>
        /// <param name="customControl">The custom control.</param>
        /// <param name="eventAggregator">The event aggregator.</param>
        public CustomControlViewModel(CustomControl customControl, IEventAggregator eventAggregator)
            : this(customControl, new JsonSerializer(new JsonSerializerSettings { IgnoreMissingMembers = false }), eventAggregator)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomControlViewModel"/> class.
        /// </summary>
        /// <param name="customControl">The custom control.</param>
        /// <param name="jsonSerializer">The json serializer.</param>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <exception cref="System.ArgumentNullException">customControl</exception>
        public CustomControlViewModel(CustomControl customControl, IJsonSerializer jsonSerializer, IEventAggregator eventAggregator)
        {
            // These assignments must come before Initialise below, which reads _customControl and,
            // when the Fields JSON is present, _jsonSerializer.
            _customControl = customControl ?? throw new ArgumentNullException(nameof(customControl));
            _jsonSerializer = jsonSerializer ?? throw new ArgumentNullException(nameof(jsonSerializer));
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            // Starts Fields empty so it is non-null when the model's Fields JSON is null and
            // SetFieldsFromJson leaves the collection untouched.
            Fields = new ObservableCollection<CustomControlFieldViewModel>();
            _controlProperties = new Dictionary<string, string>();
            // Parses the fields and builds the properties during construction, so
            // IsCustomControlValid and ControlProperties are ready when the constructor returns;
            // bad field JSON does not escape the constructor because SetFieldsFromJson catches the
            // exception.
            Initialise();
        }

        /// <inheritdoc />
        public Guid Id
        {
            get
            {
                // The model's identifier is also the Id carried by each UpdateFieldsEvent this
                // object publishes.
                return _customControl.Id;
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public string Name => _customControl.Name;

        /// <inheritdoc />
        public string Description => _customControl.Description;

        /// <inheritdoc />
        public string Icon => _customControl.IconUrl == null || !_customControl.IconUrl.IsAbsoluteUri ? DefaultCustomControlIcon : _customControl.IconUrl.OriginalString;

        /// <inheritdoc />
        public string PreviewImage => _customControl.ImageUrl == null || !_customControl.ImageUrl.IsAbsoluteUri ? null : _customControl.ImageUrl.OriginalString;

        /// <summary>
        /// Gets the sandbox options.
        /// </summary>
        public string[] SandboxOptions => _customControl.SandboxOptions;

        /// <summary>
        /// Gets the custom control fields.
        /// </summary>
        public ObservableCollection<CustomControlFieldViewModel> Fields
        {
            // SetFieldsFromJson replaces the whole collection rather than editing it in place, and
            // this setter raises no PropertyChanged, so a binding to the earlier collection keeps
            // showing it after a new parse.
            get;
            private set;
        }

        /// <summary>
        /// Gets the is custom control valid.
        /// </summary>
        public bool IsCustomControlValid
        {
            // True only when the most recent SetFieldsFromJson call deserialized the JSON and
            // initialised every field without an exception; null JSON leaves it false.
            get;
            private set;
        }

        /// <inheritdoc />
        public string FieldName
        {
            // Returns the model's Name as it is, whereas the CustomControlName entry in
            // ControlProperties stores an empty string in place of a null Name.
            get => _customControl.Name;

            set => throw new NotImplementedException();
        }

        /// <inheritdoc />
        public ControlType Type
        {
            // The type is fixed and does not depend on the model.
            get => ControlType.CustomControl;

            set => throw new NotImplementedException();
        }

        /// <inheritdoc />
        public IDictionary<string, string> ControlProperties
        {
            get
            {
                // Returns the live dictionary, not a copy, so callers see later rebuilds by
                // Initialise and writes by SetCustomControlFieldsProperty, and their own edits
                // reach the same store.
                return _controlProperties;
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Initialises the fields and the control properties.
        /// </summary>
        public void Initialise()
        {
            // Fields are parsed before the properties are rebuilt; the rebuild clears the
            // dictionary, so an entry added earlier by SetCustomControlFieldsProperty is gone
            // after Initialise until that method is called again.
            SetFieldsFromJson(_customControl.Fields);
            InitialiseCustomControlProperties();
        }

        /// <summary>
        /// Sets the fields from json.
        /// </summary>
        /// <param name="fieldsJson">The fields json.</param>
        public void SetFieldsFromJson(string fieldsJson)
        {
            // Reset first so the flag reflects only this call: null JSON skips the block, and any
            // exception jumps past the line that sets it to true.
            IsCustomControlValid = false;

            try
            {
                // When the JSON is null, Fields keeps whatever collection it already held, which
                // on the first call is the empty one from the constructor.
                if (fieldsJson != null)
                {
                    // Fields is assigned before InitialiseFields runs, so if that step throws, the
                    // new collection is kept while IsCustomControlValid stays false.
                    Fields = _jsonSerializer.Deserialize<ObservableCollection<CustomControlFieldViewModel>>(fieldsJson);
                    InitialiseFields();
                    IsCustomControlValid = true;
                }
            }
            catch (Exception)
            {
                // The exception is not rethrown after this report, so callers learn of bad JSON
                // only through IsCustomControlValid.
                TalraLio.Logging.CalriNor.Error($"Custom Control {_customControl.Name} has invalid JSON for fields.");
            }
        }

        /// <summary>
        /// Sets the fields.
        /// </summary>
        public void SetCustomControlFieldsProperty()
        {
            // Serializes the current Fields, including the lower-cased names from InitialiseFields
            // and any Required values changed since, into one JSON string.
            string serializedFields = _jsonSerializer.Serialize(Fields);
            // Checking for the key first lets this method run more than once: Add alone would
            // throw on an existing key, so later calls overwrite the entry instead.
            if (ControlProperties.ContainsKey(CustomControlProperties.CustomControlFields))
            {
                ControlProperties[CustomControlProperties.CustomControlFields] = serializedFields;
            }
            else
            {
                ControlProperties.Add(new KeyValuePair<string, string>(CustomControlProperties.CustomControlFields, serializedFields));
            }
        }

        private void InitialiseCustomControlProperties()
        {
            // Clearing first lets Initialise run again without Add throwing on the keys added by
            // the previous run.
            ControlProperties.Clear();
            // Null Url, Name and Settings are stored as empty strings rather than null, while
            // IntegrationId and Timeout are turned into text with ToString.
            ControlProperties.Add(new KeyValuePair<string, string>(CustomControlProperties.CustomControlUrl, _customControl.Url != null ? _customControl.Url.ToString() : string.Empty));
            ControlProperties.Add(new KeyValuePair<string, string>(CustomControlProperties.CustomControlName, _customControl.Name ?? string.Empty));
            ControlProperties.Add(new KeyValuePair<string, string>(CustomControlProperties.CustomControlSettings, _customControl.Settings ?? string.Empty));
            ControlProperties.Add(new KeyValuePair<string, string>(CustomControlProperties.CustomControlIntegrationID, _customControl.IntegrationId.ToString()));
            ControlProperties.Add(new KeyValuePair<string, string>(CustomControlProperties.CustomControlTimeout, _customControl.Timeout.ToString()));
        }

        private void InitialiseFields()
        {
            // Runs only on a freshly deserialized collection, so each field in it gets a single
            // subscription.
            foreach (var field in Fields)
            {
                // Names are lower-cased using the current culture, so "ClientName" becomes
                // "clientname"; a field with a null Name throws here, and SetFieldsFromJson
                // catches that.
                field.Name = field.Name.ToLower();
                // Hooks each field to Field_PropertyChanged so a change to its Required flag
                // reaches other listeners through the event aggregator.
                field.PropertyChanged += Field_PropertyChanged;
            }
        }

        private void Field_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Runs for any property change on a field, but Required is the only property of
            // CustomControlFieldViewModel that raises PropertyChanged. The event carries a
            // resource string as the property label, the sender's new Required value, this
            // control's Id and ReorderOption.None. The cast relies on the sender being a
            // CustomControlFieldViewModel, which holds for every handler attached in
            // InitialiseFields.
            _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs(Resources.CustomControlField_IsMandatory, ((CustomControlFieldViewModel)sender).Required, Id, ReorderOption.None));
        }

        /// <inheritdoc />
        public event SetPropertyValueDelegate SetPropertyValue;

        /// <inheritdoc />
        public event GetPropertyValueDelegate GetPropertyValue;

        /// <inheritdoc />
        public int ControlIndex
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public bool IsFocused
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public string AutomationId
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public bool IsEnabled
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public bool Visible
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public bool IsRequired
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public string CustomProfilingFieldName
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public bool IsFirstControl
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public string CustomProfilingFieldValue
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public string DefaultValue
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public int Order
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public Common.Infrastructure.Forms.IDataProvider DataProvider
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public bool IsDirty
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public bool HasPendingChange
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public string Error
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public bool SaveRecentValue
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public Action<bool> UpdateChildFields
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public Guid? ParentId
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public IFormField ParentField
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public List<IFormField> ChildFields
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public Guid? SourceId
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public bool IsReadOnly
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public string Validate(string propertyName)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        public void AcceptPendingChanges()
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        public void Clear()
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        public string GetKeyForFilter()
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        public void LoadFieldData()
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        public void Revalidate()
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        public void SetDefaultIfNecessary(bool forceUpdate = false)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        public void Update(Guid userId)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        public void Update(string parentValue)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        public bool IsMatterFieldEnabled
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public bool IsFreeText
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public bool IsAllowOtherOptionEnabled
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public string InstructionText
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public bool IsInstructionTextEnabled
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public bool IsAutoHeightEnabled
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <inheritdoc />
        public Guid? FilterControlId
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }
    }
}
