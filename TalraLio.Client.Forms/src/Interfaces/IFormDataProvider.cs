/*
 * Read contract: form or form instance definitions by Guid, and data values by source, with an
 * optional parent value.
 */
using TalraLio.Client.API.Model;
using System;
using System.Collections.Generic;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface IFormDataProvider
    {
        Form GetFormDefinition(Guid formId);

        Form GetFormInstanceDefinition(Guid formId);

        IEnumerable<DataValue> GetValues(Guid dataSourceId);

        IEnumerable<DataValue> GetValues(Guid dataSourceId, string parentValue);
    }
}
