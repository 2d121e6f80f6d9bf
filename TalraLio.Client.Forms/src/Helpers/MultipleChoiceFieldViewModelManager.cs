/*
 * Holds data values loaded for one form instance, keyed by Guid, through the data value service
 * taken from the session once at construction.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Forms.Interfaces;
using System;
using System.Collections.Generic;
using Microsoft.Practices.Prism.Mvvm;

namespace TalraLio.Client.Forms.Helpers
{
  public class MultipleChoiceFieldViewModelManager : IMultipleChoiceFieldViewModelManager
  {    
    private readonly IDataValueService _dataValueService;

    public Dictionary<Guid, DataValue[]> SourceIDDataValues { get; set; } = new Dictionary<Guid, DataValue[]>();
    
    public MultipleChoiceFieldViewModelManager(ISession session)
    {
      _dataValueService = session.GetService<IDataValueService>();
    }

    /// <summary>
    /// Replaces the whole dictionary with the service's result, so values from an earlier form
    /// instance are not kept.
    /// </summary>
    public void GetValues(Guid formInstanceId)
    {
      var sourceIDValues = _dataValueService.GetValuesForForm(formInstanceId);
        
      SourceIDDataValues = sourceIDValues;
    }
  }
}
