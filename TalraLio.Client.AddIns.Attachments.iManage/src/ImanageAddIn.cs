/*
 * Exposes iManage document picking to the host through the System.AddIn add-in view. The host must
 * call Initialise first. It deserialises the JSON configuration text, validates it, normalises it
 * into ImanageConfiguration and asks the factory for a browser, which every add method then uses.
 * The three add methods differ only in the SelectAction they pass and the attachment type they
 * build. A cancelled or refused selection returns null, while any other failure is wrapped in an
 * AddInException that carries the plugin name. Opening an attachment just starts its path.
 */
using System;
using System.AddIn;
using System.Globalization;
using System.Linq;
using TalraLio.Client.AddIns.Attachments.AddInView;
using TalraLio.Client.AddIns.Attachments.iManage.Common;
using TalraLio.Client.AddIns.Attachments.iManage.Common.Configuration;
using TalraLio.Client.AddIns.Attachments.iManage.Common.Serialization;
using TalraLio.Client.AddIns.Attachments.iManage.Configuration;
using TalraLio.Client.AddIns.Attachments.iManage.iManage;
using TalraLio.Client.AddIns.Common;
using Unity;
using ImanageBrowserFactory = TalraLio.Client.AddIns.Attachments.iManage.iManage.ImanageBrowserFactory;
using ImanageConfiguration = TalraLio.Client.AddIns.Attachments.iManage.Configuration.ImanageConfiguration;
using ImanageConfigurationValidator = TalraLio.Client.AddIns.Attachments.iManage.Configuration.ImanageConfigurationValidator;

namespace TalraLio.Client.AddIns.Attachments.iManage
{
    [AddIn("iManage Plugin", Description = "iManage Plugin for TalraLio")]
    public class ImanageAddIn : IAddInView
    {
        /// <summary>
        /// A constant value, so every instance reports the same identity.
        /// </summary>
        public Guid Id { get; } = new Guid("4ED2E433-1E9D-4C70-9B1B-4BB12BEE2DEF");

        private const string PluginName = "iManage Plugin";
        private const string PluginDescription = "iManage Plugin for TalraLio";
        private IiManageBrowserFactory _factory;
        private IImanageConfiguration _configuration;
        private IiManageBrowser _browser;
        private JsonSerializer _jsonSerializer;

        /// <summary>
        /// The parameterless constructor, marked for Unity, wires in the real browser factory and
        /// serializer. The second constructor lets callers supply their own.
        /// </summary>
        [InjectionConstructor]
        public ImanageAddIn() : this(new ImanageBrowserFactory(), new JsonSerializer())
        {
        }

        public ImanageAddIn(IiManageBrowserFactory factory, JsonSerializer jsonSerializer)
        {
            _factory = factory;
            _jsonSerializer = jsonSerializer;
        }

        public string Name => PluginName;

        public string Description => PluginDescription;

        public bool IsFileAttachmentSupported => true;
        public bool IsLinkAttachmentSupported => true;
        /// <summary>
        /// This stays false until Initialise has run, and also when EnableAttachNrl is missing or
        /// false.
        /// </summary>
        public bool IsNrlAttachmentSupported => _configuration?.EnableAttachNrl ?? false;
        public bool RequiresConfig => true;

        public IFileAttachment[] AddFiles(Guid taskGuid)
        {
            try
            {
                // Before a successful Initialise, _browser is null, and the resulting exception is
                // wrapped in AddInException like any other failure.
                return _browser.SelectFiles(SelectAction.Download).SelectedFiles.Select(f => new ImanageFileAttachment
                {
                    FileName = f.FileName,
                    FilePath = f.FilePath,
                    Extension = f.Extension
                }).ToArray();
            }
            catch (OperationCanceledException)
            {
                // Null tells the host that nothing was added: either the user cancelled or a
                // picker window was already open.
                return null;
            }
            catch (Exception ex)
            {
                throw new AddInException(PluginName, ex);
            }
        }

        public ILinkedAttachment[] AddLinks(Guid taskGuid)
        {
            try
            {
                return _browser.SelectFiles(SelectAction.Link).SelectedFiles.Select(f => new ImanageLinkAttachment
                {
                    FilePath = f.FilePath,
                    FileName = f.FileName,
                    Extension = f.Extension
                }).ToArray();
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            catch (Exception ex)
            {
                throw new AddInException(PluginName, ex);
            }
        }
        public ILinkedAttachment[] AddNrlLinks(Guid taskGuid)
        {
            // Returns null without opening the picker when NRL links are switched off.
            if (!IsNrlAttachmentSupported)
            {
                return null;
            }

            try
            {
                return _browser.SelectFiles(SelectAction.NrlLink).SelectedFiles.Select(f => new ImanageLinkAttachment
                {
                    FilePath = f.FilePath,
                    FileName = f.FileName,
                    Extension = f.Extension
                }).ToArray();
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            catch (Exception ex)
            {
                throw new AddInException(PluginName, ex);
            }
        }

        /// <summary>
        /// There is nothing to release here; the browser process exists only while a selection is
        /// in progress.
        /// </summary>
        public void Close()
        {
        }

        public void Initialise(CultureInfo culture, string config)
        {
            if (string.IsNullOrEmpty(config))
            {
                throw new AddInException(PluginName, new ArgumentException("Configuration is required."));
            }

            // A null result, or one missing required values, fails validation, so the browser is
            // created only from a configuration that has every required value.
            var configurationDetails = _jsonSerializer.Deserialize<DeserialisedImanageConfiguration>(config);
            var validator = new ImanageConfigurationValidator(configurationDetails);
            var validation = validator.Validate();
            if (validation.IsValid)
            {
                _configuration = new ImanageConfiguration(configurationDetails);
                _browser = _factory.CreateBrowser(_configuration);
                return;
            }
            // The message comes from the validator, for example the list of missing required
            // properties.
            throw new AddInException(PluginName, new ArgumentException(validation.Message));
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public void OpenFile(IFileAttachment fileAttachment)
        {
            // Process.Start with a file path hands it to the shell, which opens it in the program
            // registered for its file type.
            System.Diagnostics.Process.Start(fileAttachment.FilePath);
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public void OpenLink(ILinkedAttachment linkedAttachment)
        {
            System.Diagnostics.Process.Start(linkedAttachment.FilePath);
        }
    }
}
