/*
 * Declares the form worker's lookups on top of IWorkerBase, which pairs the data-layer form
 * (FormDM) with the client API form model.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using TalraLio.Client.API.Common.Logging;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Services.Helpers;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;
using static TalraLio.NetCommon.Forms;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Tasks;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model;
using Form = TalraLio.Services.Common.Model.Form;
using FormControlProperty = TalraLio.Services.Common.Model.FormControlProperty;
using FormDM = TalraLio.Client.API.Data.Model.Form;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    /// <summary>
    /// The public surface of <see cref="FormWorker"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    internal interface IFormWorker : IWorkerBase<FormDM, TalraLio.Client.API.Model.Form>
    {
        /// <summary>
        /// Returns the client API form model. RetrieveForm differs: its Form is the service-layer
        /// model, by the alias above.
        /// </summary>
        Model.Form GetFormDefinitionById(Guid formId, ISessionInfo sessionInfo);
        /// <summary>
        /// Both ids are nullable, so a caller can pass either one without the other.
        /// </summary>
        Form RetrieveForm(Guid? formId, Guid? instanceId);
        /// <summary>
        /// Looks the form definition up from an instance id and returns it as a JSON string rather
        /// than as a model; the session info is passed in on each call.
        /// </summary>
        string GetFormDefinitionJsonByInstanceId(Guid id, ISessionInfo sessionInfo);
    }
}
