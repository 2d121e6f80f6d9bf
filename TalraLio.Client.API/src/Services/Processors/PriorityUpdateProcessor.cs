using TalraLio.Client.API.Services.Workers.Interfaces;
using ApiModel = TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Services.Processors
{
    using Model = TalraLio.Client.API.Data.Model;
    /// <summary>
    /// Update processor for processing model updates relating to priorities
    /// </summary>
    internal class PriorityUpdateProcessor : UpdateProcessorBase<ApiModel.Priority, Model.Priority>, IPriorityUpdateProcessor
    {
        /// <summary>
        /// All behaviour comes from the base processor over the priority worker.
        /// </summary>
        public PriorityUpdateProcessor(IPriorityWorker worker) : base(worker)
        {
        }
    }
}
