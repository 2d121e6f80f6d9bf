/*
 * Stores per-user preferences for columns of the Core product in the local database. The shared
 * worker base handles the data access, and Filter narrows its queries to that product. Update
 * opens one unit of work and looks up each incoming column by id and folder type. It creates or
 * refreshes that column's preference row from the incoming values, then saves everything once at
 * the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Services.Workers.Interfaces;
using ColumnDataModel = TalraLio.Client.API.Data.Model.Column;
using ColumnDomainModel = TalraLio.Client.API.Model.Column;

namespace TalraLio.Client.API.Services.Workers
{
    internal class ColumnWorker : WorkerBase<ColumnDataModel, ColumnDomainModel>, IColumnWorker
    {
        public ColumnWorker(IUnitOfWorkProvider uowProvider, IConverterProvider converterProvider) : base(uowProvider, converterProvider)
        {
        }

        protected override IQueryable<ColumnDataModel> Filter(IQueryable<ColumnDataModel> queryable)
        {
            return queryable.Where(x => x.ProductCode == (int)ProductCode.Core);
        }

        public void Update(ICollection<ColumnDomainModel> columns)
        {
            // An empty collection returns before any unit of work is opened, so nothing is saved.
            if (columns.Count < 1)
            {
                return;
            }

            using (var uow = GetUnitOfWork())
            {
                foreach (ColumnDomainModel column in columns)
                {
                    // The repositories come from the same unit of work on every pass, so all
                    // changes go out in the single Save below.
                    UpdatePreferences(column, uow.GetRepository<ColumnDataModel>(), uow.GetRepository<UserColumnPreference>());
                }

                uow.Save();
            }
        }

        private void UpdatePreferences(ColumnDomainModel column, IRepository<ColumnDataModel> columnRepository, IRepository<UserColumnPreference> columnPreferencesRepository)
        {
            var folder = (int) column.FolderType;
            ColumnDataModel dbColumn = columnRepository.GetById(column.Id, folder);

            // A column not found for this id and folder type is skipped without error.
            if (dbColumn == null) return;

            if (dbColumn.UserColumnPreference == null)
            {
                // The new row takes the stored column's id, folder type and deleted flag, and
                // links back to the column before it is added.
                dbColumn.UserColumnPreference = new UserColumnPreference
                {
                    Id = dbColumn.Id,
                    FolderType = dbColumn.FolderType,
                    Deleted = dbColumn.Deleted,
                    Column = dbColumn
                };

                CopyPreferences(column, dbColumn.UserColumnPreference);
                columnPreferencesRepository.Add(dbColumn.UserColumnPreference);
            }
            else
            {
                CopyPreferences(column, dbColumn.UserColumnPreference);
                columnPreferencesRepository.Update(dbColumn.UserColumnPreference);
            }
        }

        private static void CopyPreferences(ColumnDomainModel column, UserColumnPreference columnPreference)
        {
            columnPreference.Order = column.Order;
            columnPreference.SortOrder = column.SortOrder;
            columnPreference.Visible = column.Visible;
            // Width comes from the domain model's DefaultWidth, and the sort direction is stored
            // as its integer value.
            columnPreference.Width = column.DefaultWidth;
            columnPreference.GroupOrder = column.GroupOrder;
            columnPreference.SortDirection = (int)column.SortDirection;
        }
    }
}
