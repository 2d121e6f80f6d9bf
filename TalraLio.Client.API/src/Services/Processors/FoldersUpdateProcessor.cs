using TalraLio.Client.API.Services.Workers.Interfaces;
using ApiModel = TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Services.Processors
{
    using Model = TalraLio.Client.API.Data.Model;
    /// <summary>
    /// Update processor for processing model updates relating to folders
    /// </summary>
    internal class FoldersUpdateProcessor : UpdateProcessorBase<ApiModel.Folder, Model.Folder>, IFoldersUpdateProcessor
    {
        /// <summary>
        /// All behaviour comes from the base processor over the folder worker.
        /// </summary>
        public FoldersUpdateProcessor(IFolderWorker worker) : base(worker)
        {
        }
    }
}
