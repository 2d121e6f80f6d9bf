using System;
using System.Collections.Generic;
using TalraLio.Client.API.Model;
using TalraLio.Client.Forms.Exceptions;
using TalraLio.Client.Forms.Factory;
using TalraLio.Client.Forms.Interfaces;
using Xunit;

namespace TalraLio.Forms.Tests
{
    /// <summary>
    /// Job 4 (forms): a form whose parts are newer than this client is refused as outdated
    /// (024 FormFactory's version check; FormController then shows the version notice).
    /// </summary>
    public class FormVersionTests
    {
        private sealed class OneForm : IFormDataProvider
        {
            private readonly Form _form;
            public OneForm(Form form) { _form = form; }
            public Form GetFormDefinition(Guid formId) => _form;
            public Form GetFormInstanceDefinition(Guid formId) => _form;
            public IEnumerable<DataValue> GetValues(Guid dataSourceId) => new DataValue[0];
            public IEnumerable<DataValue> GetValues(Guid dataSourceId, string parentValue) => new DataValue[0];
        }

        private static Form FormWithContainerVersion(short version)
        {
            var container = new FormControlContainer { Id = Guid.NewGuid(), Version = version, Controls = new List<FormControl>() };
            var section = new FormSection { Id = Guid.NewGuid(), ControlContainers = new List<FormControlContainer> { container } };
            return new Form { Id = Guid.NewGuid(), InstanceId = Guid.NewGuid(), Pages = new List<FormPage> { new FormPage { Id = Guid.NewGuid(), Sections = new List<FormSection> { section } } } };
        }

        [Fact]
        public void A_form_whose_container_is_newer_than_this_client_is_refused_as_outdated()
        {
            var form = FormWithContainerVersion(2);
            var factory = new FormFactory(new OneForm(form), new SearchDataProviderFactory(null), null);

            var refused = Assert.Throws<FormParseException>(() => factory.GenerateFormById(form.Id, out _, false, false));

            Assert.Equal(FormErrorCode.APIOutdated, refused.ErrorCode);
        }
    }
}
