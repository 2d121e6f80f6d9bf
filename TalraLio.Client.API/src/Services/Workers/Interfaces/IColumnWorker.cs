/*
 * Adds a batch column update to the generic column worker; the ICollection alias here means a
 * collection of model Column.
 */
using TalraLio.Client.API.Data.Model;
using Model = TalraLio.Client.API.Model;
using ICollection=System.Collections.Generic.ICollection<TalraLio.Client.API.Model.Column>;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    internal interface IColumnWorker : IWorkerBase<Column, Model.Column>
    {
        void Update(ICollection columns);
    }
}
