/*
 * Converts folder-task links between the cache and the API. Toward the API, both ends are expanded
 * into full models through the injected converters. Back toward the cache, only the two ids are
 * kept.
 */
namespace TalraLio.Client.API.Converters
{
    using System;
    using Data.Model;

    /// <summary>
    /// A folder object links a task to a folder: both ends are converted with the folder and task
    /// converters.
    /// </summary>
    internal partial class FolderObjectConverter
    {
        private readonly IModelConverter<Folder, Model.Folder> _folderConverter;
        private readonly IModelConverter<Task, Model.Task> _taskConverter;

        public FolderObjectConverter(IModelConverter<Folder, Model.Folder> folderConverter, IModelConverter<Task, Model.Task> taskConverter)
        {
            // Both converters are required at construction, so a missing one fails here rather
            // than at the first conversion.
            _folderConverter = folderConverter ?? throw new ArgumentNullException(nameof(folderConverter));
            _taskConverter = taskConverter ?? throw new ArgumentNullException(nameof(taskConverter));
        }

        public Model.FolderObject ToApiModel(FolderObject model)
        {
            if (model == null)
            {
                return null;
            }

            // A null folder or task stays null instead of being handed to its converter.
            return new Model.FolderObject
            {
                Folder = model.Folder == null ? null : _folderConverter.ToApiModel(model.Folder),
                Task = model.Task == null ? null : _taskConverter.ToApiModel(model.Task)
            };
        }

        public FolderObject ToDataModel(Model.FolderObject apiModel)
        {
            if (apiModel == null)
            {
                return null;
            }

            // A missing end becomes Guid.Empty. For example, a link with a task but no folder
            // yields FolderId Guid.Empty.
            return new FolderObject
            {
                FolderId = apiModel.Folder?.Id ?? Guid.Empty,
                ObjectId = apiModel.Task?.Id ?? Guid.Empty
            };
        }
    }
}
