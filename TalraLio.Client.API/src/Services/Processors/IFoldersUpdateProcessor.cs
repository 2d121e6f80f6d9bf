using TalraLio.Client.API.Services.Workers.Interfaces;
using ApiModel = TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Services.Processors
{
    using Model = TalraLio.Client.API.Data.Model;
    /// <summary>
    /// The public surface of <see cref="FoldersUpdateProcessor"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    internal interface IFoldersUpdateProcessor : IUpdateProcessorBase<ApiModel.Folder, Model.Folder>
    {
    }
}
