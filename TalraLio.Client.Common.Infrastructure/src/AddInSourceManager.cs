using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Core;
using System;

namespace TalraLio.Client.Common.Infrastructure
{
    /// <summary>
    ///  One-time <see cref="IAddInSourceManager">Source Identifier manager</see>, designed to be used as
    ///  a <see cref="TalraLio.Client.API.Common.IPublicServiceProvider">IPSP</see> global => (one for entire Recorder Session).
    ///  Holds a Source-UD of type <see cref="Guid?"/> that can be set ONLY ONCE by the Recorder/<see cref="TalraLio.Client.API.Common.IPublicServiceProvider"/>
    ///  that is calling <see cref="TalraLio.Client.API.IAddInServiceProvider.InitializeAsync(IPublicServiceProvider)">InitializeAsync method</see> first.
    ///  Once it is set, it CANNOT be modified (only remains set as long as the session remains active)
    /// </summary>
    public class AddInSourceManager : IAddInSourceManager, IAddInSource
    {
        public Guid? ProfilingSourceId { get; private set; } = null;

        /// <summary>
        /// The first call fixes the id. Later calls may repeat the same id, but a different or null
        /// id throws. A null first call leaves it unset, so a later call may still set it.
        /// </summary>
        public void SetProfilingSourceId(Guid? sourceId)
        {
            if (ProfilingSourceId.HasValue)  // If there's an existing value
            {
                if (!sourceId.HasValue || ProfilingSourceId.Value != sourceId.Value) // does it match the new one, or is the new one null
                {
                    throw new ClientException(TalraLio.Core.ErrorCode.ProfilingApiError);
                }
            }
            
            ProfilingSourceId = sourceId;
        }
    }
}
