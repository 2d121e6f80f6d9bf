/*
 * Column service: columns per folder type, all columns, and a bulk preference update taking a
 * column collection.
 */
using System.Collections.Generic;
using TalraLio.NetCommon;

namespace TalraLio.Client.API.Services.Interfaces
{
    public interface IColumnService : IClientService
    {
        ICollection<Model.Column> GetColumnsForFolderType(TalraLioFolderType folderType);

        void UpdatePreferencesForAll(ICollection<Model.Column> column);

        ICollection<Model.Column> GetAll();
    }
}
