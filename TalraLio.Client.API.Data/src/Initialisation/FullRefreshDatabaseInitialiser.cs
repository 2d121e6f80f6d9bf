/*
 * Rebuilds the client database from scratch while keeping its local data. The constructor uses the
 * supplied unit of work to snapshot the site and user data, settings, preferences, data values and
 * the tasks still waiting to upload, before the base initialiser drops and recreates the database.
 * Seed then writes the default content and adds the snapshot back into the new context. Failures
 * on single rows are collected and raised together at the end.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;

namespace TalraLio.Client.API.Data.Initialisation
{
    internal class FullRefreshDatabaseInitialiser : System.Data.Entity.DropCreateDatabaseAlways<ClientContext>
    {
        private readonly SiteData _siteData;
        private readonly UserData _userData;
        private readonly List<UserSetting> _userSettings;
        private readonly List<FolderNotificationSettings> _folderNotificationSettings;
        private readonly List<UserColumnPreference> _userColumnPreferences;
        private readonly List<UISettings> _uiSettings;
        private readonly List<DataValue> _dataValues;
        private readonly List<Task> _tasks;

        public FullRefreshDatabaseInitialiser(IUnitOfWork unitOfWork)
        {
            if (unitOfWork == null)
            {
                throw new ArgumentNullException(nameof(unitOfWork));
            }

            // Single needs exactly one site row and one user row; with none or several, the
            // constructor throws.
            _siteData = unitOfWork.GetRepository<SiteData>().GetAll().Single();

            _userData = unitOfWork.GetRepository<UserData>().GetAll().Single();

            _userSettings = new List<UserSetting>();
            _userSettings.AddRange(unitOfWork.GetRepository<UserSetting>().GetAll());

            _folderNotificationSettings = new List<FolderNotificationSettings>();
            _folderNotificationSettings.AddRange(unitOfWork.GetRepository<FolderNotificationSettings>().GetAll());

            _userColumnPreferences = new List<UserColumnPreference>();
            _userColumnPreferences.AddRange(unitOfWork.GetRepository<UserColumnPreference>().GetAll());

            _uiSettings = new List<UISettings>();
            _uiSettings.AddRange(unitOfWork.GetRepository<UISettings>().GetAll());

            _dataValues = new List<DataValue>();
            _dataValues.AddRange(unitOfWork.GetRepository<DataValue>().GetAll());

            _tasks = new List<Task>();
            // Only tasks marked for upload are kept. They are loaded with their custom attributes
            // and their files, including aux file data, so the whole graph is added back with
            // them. All other tasks are lost with the old database.
            var tasks = unitOfWork.GetRepository<Task>().GetAll().Include(t => t.CustomAttributes).Include(t => t.Files.Select(f => f.AuxFileData)).Where(t => t.SyncAction == (int)SyncAction.Upload).ToArray();
            _tasks = new List<Task>(tasks);
        }

        protected override void Seed(ClientContext context)
        {
            base.Seed(context);

            // The defaults go in first and the seeder saves them. Settings restored below with
            // AddOrUpdate are matched by key, so they replace default rows with the same id
            // instead of clashing with them.
            DefaultDatabaseSeeder.Seed(context);

            // Over-ride default data...
            context.SiteData.Add(_siteData);
            context.UserData.Add(_userData);

            // Each loop catches errors per item, so one bad row does not stop the rest. All
            // failures come out as one AggregateException.
            var exceptions = new Queue<Exception>();

            foreach (var setting in _userSettings)
            {
                try
                {
                    context.UserSettings.AddOrUpdate(setting);
                }
                catch (Exception whyAsThrow)
                {
                    exceptions.Enqueue(whyAsThrow);
                }
            }

            foreach (var setting in _folderNotificationSettings)
            {
                try
                {
                    context.FolderNotificationSettings.AddOrUpdate(setting);
                }
                catch (Exception whyAsThrow)
                {
                    exceptions.Enqueue(whyAsThrow);
                }
            }

            foreach (var userColumnPreference in _userColumnPreferences)
            {
                try
                {
                    context.ColumnPreferences.AddOrUpdate(userColumnPreference);
                }
                catch (Exception whyAsThrow)
                {
                    exceptions.Enqueue(whyAsThrow);
                }
            }

            foreach (var uiSetting in _uiSettings)
            {
                try
                {
                    context.UISettingsData.AddOrUpdate(uiSetting);
                }
                catch (Exception whyAsThrow)
                {
                    exceptions.Enqueue(whyAsThrow);
                }
            }

            foreach (var dataValue in _dataValues)
            {
                try
                {
                    context.DataValues.AddOrUpdate(dataValue);
                }
                catch (Exception whyAsThrow)
                {
                    exceptions.Enqueue(whyAsThrow);
                }
            }

            foreach (var task in _tasks)
            {
                try
                {
                    context.Tasks.Add(task);
                }
                catch (Exception whyAsThrow)
                {
                    exceptions.Enqueue(whyAsThrow);
                }
            }

            // Throwing here leaves Seed before the base initialiser saves the context, so none of
            // the restored rows are written if any add failed.
            if (exceptions.Count > 0)
            {
                throw new AggregateException(exceptions);
            }
        }
    }
}
