/*
 * Extends form reading with designer operations: fetch by form and instance id, send forms or new
 * versions, resolve a data source id, check form names.
 */
using TalraLio.Client.API.Model;
using System;
using System.Collections.Generic;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface IFormDesignerDataProvider : IFormDataProvider
    {
        Form GetFormDefinitionByInstanceId(Guid formId, Guid formInstanceId);

        void SendFormData(Form form);
        void SendNewVersionFormData(Form form);

        Guid GetDataSourceId(ICollection<DataValue> datavalues);

        bool CheckFormName(Guid formId, string title);
    }
}
