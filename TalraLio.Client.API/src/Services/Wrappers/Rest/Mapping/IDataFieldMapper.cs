using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Services.Wrappers.Rest.Mapping;
using TalraLio.Client.API.Services.Workers.Interfaces;
using static TalraLio.NetCommon.Forms;
using TalraLio.Rest.Client.Tasks.Models.Task;
using TalraLio.Services.Common.Model;
using DataField = TalraLio.Rest.Client.Tasks.Models.Task.DataField;

namespace TalraLio.Client.API.Services.Wrappers.Rest.Mapping
{
    /// <summary>
    /// The public surface of <see cref="DataFieldMapper"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface IDataFieldMapper
    {
        List<TaskCustomAttribute> ToCustomAttributes(Guid taskId, Guid? formInstanceId, ICollection<DataField> dataFields);
        Dictionary<string, DataField> ToDataFields(IEnumerable<TaskCustomAttribute> attrs, Guid? formInstanceId);
    }
}
