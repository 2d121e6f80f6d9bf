/*
 * Checks that a form whose section or control container carries a newer Version than this client
 * accepts is refused with a FormParseException. Three paths are covered:
 * FormFactory.GenerateFormById directly, FormController.CreateFormAsync by instance id, and
 * FormDesignerController.OpenDesignerForm. The controller path hands a view model flagged as a
 * version error to OnFormCreated. The designer path lets the exception out. A nested data provider
 * answers every form lookup with the one form it was given.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Threading;
using TalraLio.Client.Forms;
using TalraLio.Client.Forms.Exceptions;
using TalraLio.Client.Forms.Factory;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.Validation;
using Xunit;

namespace TalraLio.Forms.Tests
{
    /// <summary>
    /// Job 4 (forms): a form whose parts are newer than this client is refused as outdated
    /// (024 FormFactory's version check; FormController then shows the version notice), and the
    /// designer lets that refusal through (024 FormDesignerController).
    /// </summary>
    public class FormVersionTests
    {
        /// <summary>
        /// Every lookup returns the same form whatever id is asked for, value lookups return
        /// nothing, and the data source id and name check are fixed. The tests therefore depend
        /// only on the versions inside the form.
        /// </summary>
        private sealed class OneForm : IFormDesignerDataProvider
        {
            private readonly Form _form;
            public OneForm(Form form) { _form = form; }
            public Form GetFormDefinition(Guid formId) => _form;
            public Form GetFormInstanceDefinition(Guid formId) => _form;
            public IEnumerable<DataValue> GetValues(Guid dataSourceId) => new DataValue[0];
            public IEnumerable<DataValue> GetValues(Guid dataSourceId, string parentValue) => new DataValue[0];
            public Form GetFormDefinitionByInstanceId(Guid formId, Guid formInstanceId) => _form;
            public void SendFormData(Form form) { }
            public void SendNewVersionFormData(Form form) { }
            public Guid GetDataSourceId(ICollection<DataValue> datavalues) => Guid.Empty;
            public bool CheckFormName(Guid formId, string title) => true;
        }

        /// <summary>
        /// Builds one page holding one section holding one container with no controls. The two
        /// arguments are the only thing that varies between the tests.
        /// </summary>
        private static Form FormWithVersions(short sectionVersion, short containerVersion)
        {
            var container = new FormControlContainer { Id = Guid.NewGuid(), Version = containerVersion, Controls = new List<FormControl>() };
            var section = new FormSection { Id = Guid.NewGuid(), Version = sectionVersion, ControlContainers = new List<FormControlContainer> { container } };
            return new Form { Id = Guid.NewGuid(), InstanceId = Guid.NewGuid(), Pages = new List<FormPage> { new FormPage { Id = Guid.NewGuid(), Sections = new List<FormSection> { section } } } };
        }

        [Fact]
        public void A_form_whose_container_is_newer_than_this_client_is_refused_as_outdated()
        {
            // Section version 1 and container version 2: only the container is ahead, and that
            // alone makes GenerateFormById throw with error code APIOutdated.
            var form = FormWithVersions(1, 2);
            var factory = new FormFactory(new OneForm(form), new SearchDataProviderFactory(null), null);

            var refused = Assert.Throws<FormParseException>(() => factory.GenerateFormById(form.Id, out _, false, false));

            Assert.Equal(FormErrorCode.APIOutdated, refused.ErrorCode);
        }

        [Fact]
        public void A_form_refused_while_opened_by_instance_id_reaches_the_handler_as_the_version_notice()
        {
            var form = FormWithVersions(1, 2);
            var controller = new FormController(new FormFactory(new OneForm(form), new SearchDataProviderFactory(null), null), new CustomAttributeProvider(), new FormFieldValidator(), null);
            IFormViewModel shown = null;
            controller.OnFormCreated = (sender, formViewModel) => shown = formViewModel;

            // CreateFormAsync is waited on synchronously. The refusal reaches the test not as an
            // exception but as the view model passed to OnFormCreated, whose
            // IsVersionInCompatibleError must be set.
            controller.CreateFormAsync(form.InstanceId, new CancellationTokenWrapper(), isFormInstanceId: true).GetAwaiter().GetResult();

            Assert.True(shown.IsVersionInCompatibleError);
        }

        [Fact]
        public void The_designer_lets_the_refusal_of_a_form_whose_section_is_newer_through()
        {
            // Here the section is the newer part at 2 and the container is at 1, the reverse of
            // the other two tests, so both places a version is read from are covered.
            var form = FormWithVersions(2, 1);
            var data = new OneForm(form);
            var events = new EventAggregator();
            // The factory chain the controller's other constructor builds, without its WPF dispatcher wrapper (Mono has no WPF).
            var designer = new FormDesignerController(
                new FormDesignerFactory(new FieldDesignerBuilder(new FieldDesignerDataProviderFactory(data), new SearchDataProviderFactory(null), null, events), data, events, new InteractionRequestService()),
                new CustomAttributeProvider(), events);

            Assert.Throws<FormParseException>(() => designer.OpenDesignerForm(form, new List<CustomControl>()));
        }
    }
}
