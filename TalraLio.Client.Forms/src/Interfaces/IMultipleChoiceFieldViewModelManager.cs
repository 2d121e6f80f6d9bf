/*
 * Holds DataValue arrays keyed by source Guid; GetValues takes a form id.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface IMultipleChoiceFieldViewModelManager
    {
        Dictionary<Guid, DataValue[]> SourceIDDataValues { get; set; }
        void GetValues(Guid formid);
    }
}
