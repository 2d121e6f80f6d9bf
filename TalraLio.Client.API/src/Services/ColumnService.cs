/*
 * Column service that adds two operations to the inherited reads: fetching the columns of one
 * folder type with their language and description texts loaded, and saving a batch of edited
 * columns through the column worker.
 */
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.NetCommon;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TalraLio.Client.API.Services.Interfaces;

namespace TalraLio.Client.API.Services
{
    internal class ColumnService : BaseService<Data.Model.Column, Model.Column>, IColumnService
    {
        private readonly IColumnWorker _columnWorker;

        public ColumnService(IColumnWorker columnWorker, TaskFactory taskFactory) : base(columnWorker,taskFactory)
        {
            _columnWorker = columnWorker;
        }

        public ICollection<Model.Column> GetColumnsForFolderType(TalraLioFolderType folderType)
        {
            // FolderType is stored as an int, so the enum is cast for the comparison.
            return _columnWorker.RetrieveAllByExpression(x => x.FolderType == (int)folderType,
                    x => x.LanguageText,
                    x => x.DescriptionText);
        }

        public void UpdatePreferencesForAll(ICollection<Model.Column> columns)
        {
            if (columns == null)
            {
                throw new ArgumentNullException(nameof(columns));
            }

            // An empty collection returns without calling the worker.
            if (columns.Count == 0)
            {
                return;
            }

            _columnWorker.Update(columns);
        }
    }
}
