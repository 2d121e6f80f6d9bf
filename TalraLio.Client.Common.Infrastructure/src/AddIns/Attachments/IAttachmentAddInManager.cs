using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalraLio.Client.Common.Infrastructure.AddIns.Attachments
{
    /// <summary>
    /// Discovers the attachments add-ins once and hands them out.
    /// </summary>
    public interface IAttachmentAddInManager
    {
        void Initialise();

        List<IAttachmentsAddIn> AddIns { get; }

        bool AddInsAvailable { get; }

        Task<IAttachmentsAddIn[]> AddInDiscoveryTask { get; }
    }
}
