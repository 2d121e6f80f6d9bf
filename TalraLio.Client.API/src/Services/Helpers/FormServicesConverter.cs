/*
 * Maps a form tree (pages, sections, containers, controls, properties, title settings, routing
 * rules and lock) between the services model and the data model in both directions, and from the
 * REST client model into the services model. Going into the data model, visibility conditions and
 * routing field conditions become JSON strings through the injected serializer, and department ids
 * become link rows. A control's custom control settings are flattened into extra named property
 * rows. Coming back, the strings are deserialized, and for controls whose Type equals the custom
 * control constant those rows are gathered into one object and removed from the plain list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Serialization;
using static TalraLio.NetCommon.Forms;
using TalraLio.Services.Common;

namespace TalraLio.Client.API.Services.Helpers
{
    using Services = TalraLio.Services;

    /// <summary>
    /// Implements IFormConverter. Its only instance state is the injected serializer, which the
    /// instance helpers use for condition JSON. The static custom-control helpers construct their
    /// own JsonSerializer instead.
    /// </summary>
    public class FormServicesConverter : IFormConverter
    {
        /// <summary>
        /// Control Type value that marks a custom control when reading from the data model. Only
        /// ConvertToServiceControls compares against it; the write side decides by whether
        /// CustomControlProperties is non-null.
        /// </summary>
        private const int CustomControlType = 26;

        /// <summary>
        /// Used for section visibility conditions and routing-rule field conditions in both
        /// directions. The constructor stores whatever it is given without a null check.
        /// </summary>
        private readonly IJsonSerializer _jsonSerializer;

        public FormServicesConverter(IJsonSerializer jsonSerializer)
        {
            _jsonSerializer = jsonSerializer;
        }
        
        /// <summary>
        /// Builds the data model form from a services form. Only UserId and UserName of the lock
        /// are kept. With no lock, LockedBy is null and LockedByName is the empty string, which
        /// ConvertFormIntoServiceForm reads back as no lock because it tests LockedBy alone. Title
        /// settings and pages must be non-null because their converters call Select directly, while
        /// routing rules may be null.
        /// </summary>
        public Form ConvertServicesFormIntoForm(Services.Common.Model.Form form)
        {
            Guid? userId = null;
            var userName = string.Empty;

            if (form.FormLock != null)
            {
                userId = form.FormLock.UserId;
                userName = form.FormLock.UserName;
            }

            var dbForm = new Form
            {
                Id = form.Id,
                InstanceId = form.InstanceId,
                ExternalFormId = form.ExternalFormId,
                ExternalInstanceId = form.ExternalInstanceId,
                Version = form.Version,
                FormName = form.FormName,
                FormTitleSettings = ConvertTitleSettings(form.FormTitleSettings),
                Pages = ConvertPages(form.Pages),
                LockedBy = userId,
                LockedByName = userName,
                ServiceProviderId = form.ServiceProviderId,
                IsReadOnly = form.IsReadOnly,
                RoutingRules = ConvertRoutingRules(form.RoutingRules)
            };

            return dbForm;
        }

        /// <summary>
        /// Reverse of ConvertServicesFormIntoForm. A lock is rebuilt only when LockedBy has a
        /// value, and then only with user id and name. Lock fields such as DatabaseId, Id,
        /// LockDateTime and LockType are not carried by ConvertServicesFormIntoForm, so they come
        /// back unset after a round trip through the data model.
        /// </summary>
        public Services.Common.Model.Form ConvertFormIntoServiceForm(Form form)
        {
            return new Services.Common.Model.Form
            {
                Id = form.Id,
                InstanceId = form.InstanceId,
                ExternalFormId = form.ExternalFormId,
                ExternalInstanceId = form.ExternalInstanceId,
                Version = form.Version,
                FormName = form.FormName,
                ServiceProviderId = form.ServiceProviderId,
                IsReadOnly = form.IsReadOnly,
                FormTitleSettings = ConvertToServiceTitleSettings(form.FormTitleSettings),
                Pages = ConvertToServicePages(form.Pages),
                RoutingRules = ConvertToServiceRoutingRules(form.RoutingRules).ToList(),
                FormLock = form.LockedBy == null ? null : new Services.Common.Model.FormLock
                {
                    UserId = form.LockedBy,
                    UserName = form.LockedByName
                }
            };
        }

        /// <summary>
        /// Maps the REST client form into the services model. Every collection helper it calls
        /// turns null input into an empty list, while a null visibility condition, null custom
        /// control properties or a null lock stays null. ServiceProviderId is not among the copied
        /// fields, so it keeps the services model default.
        /// </summary>
        public Services.Common.Model.Form ConvertApiFormIntoServiceForm(Rest.Client.Tasks.Models.Form.Form form)
        {
            return new Services.Common.Model.Form
            {
                Id = form.Id,
                InstanceId = form.InstanceId,
                ExternalFormId = form.ExternalFormId,
                ExternalInstanceId = form.ExternalInstanceId,
                Version = form.Version,
                FormName = form.FormName,
                IsReadOnly = form.IsReadOnly,
                FormTitleSettings = MapRestFormTitleSettings(form.FormTitleSettings),
                Pages = MapRestFormPages(form.Pages),
                RoutingRules = MapRestFormRoutingRules(form.RoutingRules),
                FormLock = MapRestFormLock(form.FormLock)
            };

        }
        /// <summary>
        /// Null yields an empty list rather than null, as in every MapRest collection helper.
        /// Because of this, services-side converters such as ConvertTitleSettings, which call
        /// Select with no null check, can take the result.
        /// </summary>
        private List<Services.Common.Model.FormTitleSetting> MapRestFormTitleSettings(IEnumerable<TalraLio.Rest.Client.Tasks.Models.Form.FormTitleSetting> settings)
        {
            return settings == null ? new List<Services.Common.Model.FormTitleSetting>() : settings.Select(setting => new Services.Common.Model.FormTitleSetting
            {
                Id = setting.Id,
                InstanceId = setting.InstanceId,
                CustomAttribute = setting.CustomAttribute,
                Order = setting.Order,
                Prefix = setting.Prefix,
                Suffix = setting.Suffix
            }).ToList();
        }

        private List<Services.Common.Model.FormPage> MapRestFormPages(IEnumerable<Rest.Client.Tasks.Models.Form.FormPage> pages)
        {
            // Each page recurses through MapRestFormSections into containers, controls and their
            // properties, so one call maps a whole page subtree.
            return pages == null ? new List<Services.Common.Model.FormPage>() : pages.Select(page => new Services.Common.Model.FormPage {
                Id = page.Id,
                InstanceId = page.InstanceId,
                Name = page.Name,
                Order = page.Order,
                Version = page.Version,
                Sections = MapRestFormSections(page.Sections)
            }).ToList();
        }

        private List<Services.Common.Model.FormSection> MapRestFormSections(IEnumerable<Rest.Client.Tasks.Models.Form.FormSection> sections)
        {
            return sections == null ? new List<Services.Common.Model.FormSection>() : sections.Select(section => new Services.Common.Model.FormSection {
                Id = section.Id,
                Order = section.Order,
                PageId = section.PageId,
                Name = section.Name,
                Version = section.Version,
                NumberOfColumns = section.NumberOfColumns,
                VisibilityCondition = MapRestVisibilityCondition(section.VisibilityCondition),
                ControlContainers = MapRestFormContainers(section.ControlContainers)
            }).ToList();
        }

        private Services.Common.Model.FormFieldCondition MapRestVisibilityCondition(TalraLio.Rest.Client.Tasks.Models.Form.FormFieldCondition visibilityCondition)
        {
            // Only FieldId and Value are copied. A null condition stays null, which
            // ConvertSections later stores as the empty string.
            return visibilityCondition == null ? null : new Services.Common.Model.FormFieldCondition {
                FieldId = visibilityCondition.FieldId, Value = visibilityCondition.Value
            };
        }

        private List<Services.Common.Model.FormControlContainer> MapRestFormContainers(IEnumerable<Rest.Client.Tasks.Models.Form.FormControlContainer> containers)
        {
            // The REST container Type is cast to int so it fits the services model field. The same
            // kind of cast is applied to control types below.
            return containers == null ? new List<Services.Common.Model.FormControlContainer>() : containers.Select(container => new Services.Common.Model.FormControlContainer
            {
                Id = container.Id,
                SectionId = container.SectionId,
                Type = (int)container.Type,
                Version = container.Version,
                Controls = MapRestFormControls(container.Controls),
                Properties = MapRestFormContainerProperties(container.Properties)
            }).ToList();
        }

        private List<Services.Common.Model.FormControl> MapRestFormControls(IEnumerable<Rest.Client.Tasks.Models.Form.FormControl> controls)
        {
            // The control Type is cast to int, and this number is what ConvertToServiceControls
            // later compares with CustomControlType once the control has been stored. The REST
            // IsRequired and IsVisible map onto Required and Visible.
            return controls == null ? new List<Services.Common.Model.FormControl>() : controls.Select(control => new Services.Common.Model.FormControl {
                Id = control.Id,
                ContainerId = control.ContainerId,
                CustomAttributeName = control.CustomAttributeName,
                Order = control.Order,
                DefaultValue = control.DefaultValue,
                DisplayName = control.DisplayName,
                Required = control.IsRequired,
                Visible = control.IsVisible,
                SourceId = control.SourceId,
                Type = (int)control.Type,
                FilterControlId = control.FilterControlId,
                Version = control.Version,
                Size = control.Size,
                Space = control.Space,
                CustomControlId = control.CustomControlId,
                Properties = MapRestFormControlProperties(control.Properties),
                Options = MapRestFormControlOptions(control.Options),
                CustomControlProperties = MapRestCustomControlProperites(control.CustomControlProperties)
            }).ToList();
        }

        private static Services.Common.Model.FormCustomControlProperties MapRestCustomControlProperites(
            Rest.Client.Tasks.Models.Form.FormCustomControlProperties customControlProperties)
        {
            // Null stays null, which stops ConvertControls from adding custom control rows for
            // this control. Missing SandboxOptions, Settings or Fields become empty arrays, so
            // when the control is later written to the data model those serialized rows describe
            // empty arrays instead of null.
            return customControlProperties == null ? null : new Services.Common.Model.FormCustomControlProperties {
                Url = customControlProperties.Url,
                Name = customControlProperties.Name,
                IntegrationId = customControlProperties.IntegrationId,
                SandboxOptions = customControlProperties.SandboxOptions ?? new string[0],
                Timeout = customControlProperties.Timeout,
                Settings = customControlProperties.Settings?.Select(s => new Services.Common.Model.FormCustomControlSetting { Name = s.Name, Value = s.Value})
                    .ToArray() ?? new Services.Common.Model.FormCustomControlSetting[0],
                Fields = customControlProperties.Fields?.Select(f => new Services.Common.Model.FormCustomControlField { Name = f.Name, Required = f.IsRequired})
                    .ToArray() ?? new Services.Common.Model.FormCustomControlField[0]

            };
        }

        private List<Services.Common.Model.FormControlProperty> MapRestFormControlProperties(IEnumerable<Rest.Client.Tasks.Models.Form.FormControlProperty> properties)
        {
            // The REST Name becomes PropertyName, the key later matched against the custom control
            // property names and prefix when reading back.
            return properties == null ? new List<Services.Common.Model.FormControlProperty>() : properties.Select(property => new Services.Common.Model.FormControlProperty {
                Id = property.Id,
                PropertyName = property.Name,
                FormControlId = property.FormControlId,
                Value = property.Value
            }).ToList();
        }

        private static List<Services.Common.Model.FormControlOption> MapRestFormControlOptions(IEnumerable<Rest.Client.Tasks.Models.Form.FormControlOption> controlOptions)
        {
            return controlOptions == null? new List<Services.Common.Model.FormControlOption>() : controlOptions.Select(option => new Services.Common.Model.FormControlOption {
                Id = option.Id,
                FormControlId = option.FormControlId,
                Value = option.Value,
                Order = option.Order
            }).ToList();
        }

        private List<Services.Common.Model.ControlContainerProperty> MapRestFormContainerProperties(IEnumerable<Rest.Client.Tasks.Models.Form.ControlContainerProperty> properties)
        {
            return properties == null ? new List<Services.Common.Model.ControlContainerProperty>() : properties.Select(property => new Services.Common.Model.ControlContainerProperty{
                Id = property.Id,
                ContainerId = property.ContainerId,
                Value = property.Value
            }).ToList();
        }

        private List<Services.Common.Model.FormRoutingRule> MapRestFormRoutingRules(IEnumerable<Rest.Client.Tasks.Models.Form.FormRoutingRule> routingRules)
        {
            // DepartmentIds is passed through unchanged. ConvertRoutingRules expects it to be
            // non-null because it calls Select on it when building department link rows.
            return routingRules == null ? new List<Services.Common.Model.FormRoutingRule>() : routingRules.Select(rr => new Services.Common.Model.FormRoutingRule
            {
                Id = rr.Id,
                FormVersionId = rr.FormVersionId,
                TargetWorkflowId = rr.TargetWorkflowId,
                FieldConditions = MapRestFormFieldConditions(rr.FieldConditions),
                Order = rr.Order,
                DepartmentIds = rr.DepartmentIds
            }).ToList();
        }

        private List<Services.Common.Model.FormFieldCondition> MapRestFormFieldConditions(IEnumerable<Rest.Client.Tasks.Models.Form.FormFieldCondition> restConditions)
        {
            return restConditions == null ? new List<Services.Common.Model.FormFieldCondition>() : restConditions.Select(rc => new Services.Common.Model.FormFieldCondition
            {
                FieldId = rc.FieldId,
                Value = rc.Value
            }).ToList();
        }

        private Services.Common.Model.FormLock MapRestFormLock(Rest.Client.Tasks.Models.Form.FormLock restLock)
        {
            // Unlike the data model path, which keeps only user id and name, all six lock fields
            // are copied here.
            return restLock == null ? null : new Services.Common.Model.FormLock {
                UserId = restLock.UserId, 
                UserName = restLock.UserName,
                DatabaseId = restLock.DatabaseId, 
                Id = restLock.Id, 
                LockDateTime = restLock.LockDateTime, 
                LockType = restLock.LockType
            };
        }


        #region Serialize Form Objects

        /// <summary>
        /// Used on the services-to-data path. The input must be non-null because LINQ Select throws
        /// ArgumentNullException on a null source, a rule shared by every converter below that has
        /// no null check.
        /// </summary>
        private static ICollection<FormTitleSetting> ConvertTitleSettings(IEnumerable<Services.Common.Model.FormTitleSetting> settings)
        {
            return settings.Select(setting => new FormTitleSetting
            {
                Id = setting.Id,
                InstanceId = setting.InstanceId,
                CustomAttribute = setting.CustomAttribute,
                Order = setting.Order,
                Prefix = setting.Prefix,
                Suffix = setting.Suffix,
            }).ToList();
        }

        private ICollection<FormPage> ConvertPages(IEnumerable<Services.Common.Model.FormPage> pages)
        {
            // Sections are converted recursively, so the full page subtree is rebuilt as new data
            // model objects.
            return pages.Select(page => new FormPage
            {
                Id = page.Id,
                InstanceId = page.InstanceId,
                Name = page.Name,
                Order = page.Order,
                Version = page.Version,
                Sections = ConvertSections(page.Sections)
            }).ToList();
        }

        private ICollection<FormSection> ConvertSections(IEnumerable<Services.Common.Model.FormSection> sections)
        {
            // A null visibility condition is stored as the empty string. Any other condition is
            // stored as JSON from _jsonSerializer, which ConvertToServiceSections deserializes
            // back.
            return sections.Select( section => new FormSection
            {
                Id = section.Id,
                Order = section.Order,
                PageId = section.PageId,
                Name = section.Name,
                Version = section.Version,
                NumberOfColumns = section.NumberOfColumns,
                VisibilityCondition = section.VisibilityCondition != null ? _jsonSerializer.Serialize(section.VisibilityCondition) : string.Empty,
                ControlContainers = ConvertContainers(section.ControlContainers)
            }).ToList();
        }

        private static ICollection<FormControlContainer> ConvertContainers(IEnumerable<Services.Common.Model.FormControlContainer> containers)
        {
            // Controls and container properties are converted through the static helpers, so this
            // path does not use the injected serializer.
            return containers.Select(container => new FormControlContainer
            {
                Id = container.Id,
                SectionId = container.SectionId,
                Type = container.Type,
                Version = container.Version,
                Controls = ConvertControls(container.Controls),
                Properties = ConvertContainerProperties(container.Properties)
            }).ToList();
        }

        /// <summary>
        /// Converts the incoming Service Form Control objects into data model Form Controls,
        /// serializing any Custom Control Properties into standard Form Control Properties.
        /// </summary>
        /// <param name="controls">List of Service Form Controls, optionally including 
        /// Custom Control Properties</param>
        /// <returns>List of data model Form Controls with the Custom Control Properties JSON 
        /// serialized into the Form Control Properties</returns>
        internal static ICollection<FormControl> ConvertControls(IEnumerable<Services.Common.Model.FormControl> controls)
        {
            return controls.Select(control =>
            {
                var cntrl = new FormControl
                {
                    Id = control.Id,
                    ContainerId = control.ContainerId,
                    CustomAttributeName = control.CustomAttributeName,
                    Order = control.Order,
                    DefaultValue = control.DefaultValue,
                    DisplayName = control.DisplayName,
                    Required = control.Required,
                    Visible = control.Visible,
                    SourceId = control.SourceId,
                    Type = control.Type,
                    FilterControlId = control.FilterControlId,
                    Version = control.Version,
                    Size = control.Size,
                    Space = control.Space,
                    CustomControlId = control.CustomControlId,
                    Properties = ConvertFormControlProperties(control.Properties)
                };
                // The write side decides by a non-null CustomControlProperties, not by Type. A
                // control of the custom Type that has none gets no extra rows, and
                // ConvertToServiceControls then returns a custom control object with its fields at
                // their defaults. A non-custom Type that carries custom properties keeps its rows
                // as plain properties on read.
                if (control.CustomControlProperties != null)
                {
                    // Concat puts the original properties first and the custom rows after them in
                    // a new list. For example, a control with 2 plain properties, Timeout 30 and
                    // an IntegrationId ends with 2 + 7 = 9 properties, and its timeout row holds
                    // the text 30.
                    cntrl.Properties = cntrl.Properties.Concat(ConvertToControlProperties(control)).ToList();
                }
                return cntrl;
            }).ToList();
        }

        private static ICollection<ControlContainerProperty> ConvertContainerProperties(IEnumerable<Services.Common.Model.ControlContainerProperty> controls)
        {
            return controls.Select(property => new ControlContainerProperty
            {
                Id = property.Id,
                ContainerId = property.ContainerId,
                Value = property.Value
            }).ToList();
        }

        private static ICollection<FormControlProperty> ConvertFormControlProperties(IEnumerable<Services.Common.Model.FormControlProperty> controlProperties)
        {
            return controlProperties.Select(property => new FormControlProperty
            {
                Id = property.Id,
                PropertyName = property.PropertyName,
                FormControlId = property.FormControlId,
                Value = property.Value
            }).ToList();
        }

        /// <summary>
        /// Flattens one control's custom settings into property rows keyed by the
        /// CustomControlProperties names, each linked to the control's Id. The caller must pass a
        /// control whose CustomControlProperties is non-null. Fields, Settings and SandboxOptions
        /// are stored as JSON, Timeout as its ToString text, and Name and Url as they are;
        /// ExtractCustomControlProperties reverses each one.
        /// </summary>
        private static IEnumerable<FormControlProperty> ConvertToControlProperties(Services.Common.Model.FormControl control)
        {
            // This static method cannot reach the injected _jsonSerializer, so it constructs its
            // own JsonSerializer on each call, as ExtractCustomControlProperties does for reading.
            var serializer = new JsonSerializer();
            var controlId = control.Id;
            var customControl = control.CustomControlProperties;
            // Each row gets a new Guid, so converting the same control twice produces rows with
            // different ids.
            var controlProperties = new List<FormControlProperty>
            {
                new FormControlProperty{ Id=Guid.NewGuid(), PropertyName = CustomControlProperties.CustomControlFields, FormControlId = controlId, Value = serializer.Serialize(customControl.Fields) },
                new FormControlProperty{ Id=Guid.NewGuid(), PropertyName = CustomControlProperties.CustomControlName, FormControlId = controlId , Value = customControl.Name },
                new FormControlProperty{ Id=Guid.NewGuid(), PropertyName = CustomControlProperties.CustomControlSettings, FormControlId = controlId , Value = serializer.Serialize(customControl.Settings) },
                new FormControlProperty{ Id=Guid.NewGuid(), PropertyName = CustomControlProperties.CustomControlSandboxOptions, FormControlId = controlId , Value = serializer.Serialize(customControl.SandboxOptions) },
                new FormControlProperty{ Id=Guid.NewGuid(), PropertyName = CustomControlProperties.CustomControlTimeout, FormControlId = controlId , Value = customControl.Timeout.ToString() },
                new FormControlProperty{ Id=Guid.NewGuid(), PropertyName = CustomControlProperties.CustomControlUrl, FormControlId = controlId, Value = customControl.Url }
            };

            // The integration id row is written only when IntegrationId has a value, so a control
            // gets six or seven rows. On read, a missing row leaves IntegrationId at its default.
            if (customControl.IntegrationId != null)
            {
                controlProperties.Add(new FormControlProperty
                {
                    Id = Guid.NewGuid(),
                    PropertyName = CustomControlProperties.CustomControlIntegrationID,
                    FormControlId = controlId,
                    Value = customControl.IntegrationId.ToString()
                });
            }

            return controlProperties;
        }

        /// <summary>
        /// Null input gives an empty list. Field conditions become JSON, or the empty string when
        /// null. Each department id becomes a link row carrying the rule's Id as RoutingRuleId; for
        /// example, a rule with two ids produces two FormRoutingRuleDepartment rows. DepartmentIds
        /// must be non-null.
        /// </summary>
        private ICollection<FormRoutingRule> ConvertRoutingRules(IEnumerable<Services.Common.Model.FormRoutingRule> routingRules)
        {
            return routingRules == null ? new List<FormRoutingRule>() : routingRules.Select(rr => new FormRoutingRule
            {
                Id = rr.Id,
                FormVersionId = rr.FormVersionId,
                TargetWorkflowId = rr.TargetWorkflowId,
                FieldConditions = rr.FieldConditions != null ? _jsonSerializer.Serialize(rr.FieldConditions) : string.Empty,
                Order = rr.Order,
                Departments = rr.DepartmentIds.Select(guid => new FormRoutingRuleDepartment
                {
                    RoutingRuleId = rr.Id,
                    DepartmentId = guid
                }).ToList()
            }).ToList();
        }

        /// <summary>
        /// Reverse of ConvertTitleSettings, copying the same six fields. Settings must be non-null.
        /// </summary>
        private static List<Services.Common.Model.FormTitleSetting> ConvertToServiceTitleSettings(IEnumerable<Data.Model.FormTitleSetting> settings)
        {
            return settings.Select(setting => new Services.Common.Model.FormTitleSetting
            {
                Id = setting.Id,
                InstanceId = setting.InstanceId,
                CustomAttribute = setting.CustomAttribute,
                Order = setting.Order,
                Prefix = setting.Prefix,
                Suffix = setting.Suffix
            }).ToList();
        }

        private ICollection<Services.Common.Model.FormRoutingRule> ConvertToServiceRoutingRules(IEnumerable<FormRoutingRule> routingRules)
        {
            // Reverse of ConvertRoutingRules. A null FieldConditions column is handed to the
            // deserializer as the empty string, and the department link rows collapse back into an
            // array of DepartmentIds in their enumeration order. Departments must be non-null.
            return routingRules == null ? new List<Services.Common.Model.FormRoutingRule>() : routingRules.Select(rr => new Services.Common.Model.FormRoutingRule
            {
                Id = rr.Id,
                FormVersionId = rr.FormVersionId,
                TargetWorkflowId = rr.TargetWorkflowId,
                FieldConditions = _jsonSerializer.Deserialize<List<Services.Common.Model.FormFieldCondition>>(rr.FieldConditions ?? string.Empty),
                Order = rr.Order,
                DepartmentIds = rr.Departments.Select(d => d.DepartmentId).ToArray()
            }).ToList();
        }

        private List<Services.Common.Model.FormPage> ConvertToServicePages(IEnumerable<Data.Model.FormPage> pages)
        {
            // Pages and every nested collection must be non-null, since this whole
            // data-to-services chain calls Select without checks.
            return pages.Select(page => new Services.Common.Model.FormPage
            {
                Id = page.Id,
                InstanceId = page.InstanceId,
                Name = page.Name,
                Order = page.Order,
                Version = page.Version,
                Sections = ConvertToServiceSections(page.Sections)
            }).ToList();
        }

        private List<Services.Common.Model.FormSection> ConvertToServiceSections(IEnumerable<Data.Model.FormSection> sections)
        {
            // A null VisibilityCondition column is passed to the deserializer as the empty string,
            // which is the same value ConvertSections writes for a missing condition.
            return sections.Select(section => new Services.Common.Model.FormSection
                {
                    Id = section.Id,
                    Order = section.Order,
                    PageId = section.PageId,
                    Name = section.Name,
                    Version = section.Version,
                    NumberOfColumns = section.NumberOfColumns,
                    VisibilityCondition = _jsonSerializer.Deserialize<Services.Common.Model.FormFieldCondition>(
                        section.VisibilityCondition ?? string.Empty),
                    ControlContainers = ConvertToServiceContainers(section.ControlContainers)
                }).ToList();
        }

        private static List<Services.Common.Model.FormControlContainer> ConvertToServiceContainers(IEnumerable<Data.Model.FormControlContainer> containers)
        {
            return containers.Select(container => new Services.Common.Model.FormControlContainer
            {
                Id = container.Id,
                SectionId = container.SectionId,
                Type = container.Type,
                Version = container.Version,
                Controls = ConvertToServiceControls(container.Controls),
                Properties = ConvertToServiceContainerProperties(container.Properties)
            }).ToList();
        }

        /// <summary>
        /// Converts the data model Form Control objects into Service Form Controls, 
        /// extracting any Custom Control Properties from the Form Control Properties.
        /// </summary>
        /// <param name="controls">List of data model Form Controls whose Properties may include 
        /// JSON serialized Custom Control Properties</param>
        /// <returns>List of Service Form Controls with the Custom Control Properties deserialized 
        /// and removed from the standard Form Control Properties.
        /// </returns>
        internal static List<Services.Common.Model.FormControl> ConvertToServiceControls(IEnumerable<Data.Model.FormControl> controls)
        {
            return controls.Select(control =>
            {
                var cntrl = new Services.Common.Model.FormControl()
                {
                    Id = control.Id,
                    ContainerId = control.ContainerId,
                    CustomAttributeName = control.CustomAttributeName,
                    Order = control.Order,
                    DefaultValue = control.DefaultValue,
                    DisplayName = control.DisplayName,
                    Required = control.Required,
                    Visible = control.Visible,
                    SourceId = control.SourceId,
                    Type = control.Type,
                    FilterControlId = control.FilterControlId,
                    Version = control.Version,
                    Size = control.Size,
                    Space = control.Space,
                    CustomControlId = control.CustomControlId,
                    Properties = ConvertToServiceControlProperties(control.Properties)
                };
                // Only Type decides here. Extraction must run before the filter because
                // ExtractCustomControlProperties reads the rows that the filter then drops. The
                // filter matches by prefix, so any name starting with the prefix is removed, even
                // one the extractor does not recognise. PropertyName must be non-null for these
                // controls because StartsWith is called on it.
                if (control.Type == CustomControlType)
                {
                    // Extract the Custom Control Properties from the Control Properties
                    cntrl.CustomControlProperties = ExtractCustomControlProperties(cntrl);

                    // Remove all the Custom Control Properties from the Control Properties
                    cntrl.Properties = cntrl.Properties
                        .Where(x => !x.PropertyName.StartsWith(CustomControlProperties.CustomControlPropertyPrefix))
                        .ToList();
                }

                return cntrl;
            }).ToList();
        }

        private static List<Services.Common.Model.ControlContainerProperty> ConvertToServiceContainerProperties(IEnumerable<Data.Model.ControlContainerProperty> controls)
        {
            return controls.Select(property => new Services.Common.Model.ControlContainerProperty
            {
                Id = property.Id,
                ContainerId = property.ContainerId,
                Value = property.Value
            }).ToList();
        }

        private static List<Services.Common.Model.FormControlProperty> ConvertToServiceControlProperties(IEnumerable<Data.Model.FormControlProperty> controlProperties)
        {
            return controlProperties.Select(property => new Services.Common.Model.FormControlProperty
            {
                Id = property.Id,
                PropertyName = property.PropertyName,
                FormControlId = property.FormControlId,
                Value = property.Value
            }).ToList();
        }

        /// <summary>
        /// Extracts the Custom Control Properties from the Controls Properties
        /// </summary>
        /// <param name="formControl">Control with properties that includes
        /// JSON encoded custom control properties</param>
        /// <returns>The Form Custom Control Properties</returns>
        private static Services.Common.Model.FormCustomControlProperties ExtractCustomControlProperties(Services.Common.Model.FormControl formControl)
        {
            // The object starts fresh, so any value with no matching row keeps the model default.
            // Rows are matched by exact name, and each match overwrites, so when a name appears
            // twice the later row wins.
            var serializer = new JsonSerializer();
            var properties = new Services.Common.Model.FormCustomControlProperties();
            foreach (var property in formControl.Properties)
            {
                // Blank or whitespace values for Fields, Settings and SandboxOptions give empty
                // arrays instead of being deserialized, while other text is parsed as JSON.
                if (property.PropertyName == CustomControlProperties.CustomControlUrl)
                    properties.Url = property.Value;
                else if (property.PropertyName == CustomControlProperties.CustomControlFields)
                    properties.Fields = string.IsNullOrWhiteSpace(property.Value)
                        ? new Services.Common.Model.FormCustomControlField[0]
                        : serializer.Deserialize<Services.Common.Model.FormCustomControlField[]>(property.Value);
                else if (property.PropertyName == CustomControlProperties.CustomControlSettings)
                    properties.Settings = string.IsNullOrWhiteSpace(property.Value)
                        ? new Services.Common.Model.FormCustomControlSetting[0]
                        : serializer.Deserialize<Services.Common.Model.FormCustomControlSetting[]>(property.Value);
                else if (property.PropertyName == CustomControlProperties.CustomControlSandboxOptions)
                    properties.SandboxOptions = string.IsNullOrWhiteSpace(property.Value)
                        ? new string[0]
                        : serializer.Deserialize<string[]>(property.Value);
                else if (property.PropertyName == CustomControlProperties.CustomControlIntegrationID)
                {
                    // An integration id that does not parse as a Guid is skipped, leaving
                    // IntegrationId unset, just as when the write side omitted the row.
                    if (Guid.TryParse(property.Value, out var integrationId))
                        properties.IntegrationId = integrationId;
                }
                else if (property.PropertyName == CustomControlProperties.CustomControlTimeout)
                {
                    // Timeout is parsed from the text ConvertToControlProperties wrote with
                    // ToString. For example, 30 is stored as the string 30 and parsed back to 30,
                    // while text that is not an integer leaves Timeout at its default.
                    if (int.TryParse(property.Value, out var timeout))
                        properties.Timeout = timeout;
                }
                else if (property.PropertyName == CustomControlProperties.CustomControlName)
                    properties.Name = property.Value;
            }

            return properties;
        }
        #endregion
    }
}
