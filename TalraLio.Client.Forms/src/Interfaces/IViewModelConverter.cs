/*
 * Converts a view model to its API model. Both type parameters must be reference types, and the
 * converter holds a view model id and a designer data provider.
 */
using System;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface IViewModelConverter<TViewModel, TApiModel>
        where TViewModel : class
        where TApiModel : class
    {
       TApiModel ToApiModel(TViewModel model);

        Guid ViewModelId { get; set; }

        IFormDesignerDataProvider DataProvider { get; set; }
    }
}
