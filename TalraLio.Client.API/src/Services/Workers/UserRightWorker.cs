using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Services.Workers.Interfaces;

namespace TalraLio.Client.API.Services.Workers
{
    /// <summary>
    /// Provides a worker class for the API layer.
    /// </summary>
    /// <seealso cref="IUserRightWorker" />
    internal class UserRightWorker : WorkerBase<UserRight, Model.UserRight>, IUserRightWorker
    {
        /// <summary>
        /// All behaviour comes from WorkerBase; this type only fixes the entity and model pair.
        /// </summary>
        public UserRightWorker(IUnitOfWorkProvider uowProvider, IConverterProvider converterProvider)
            : base(uowProvider, converterProvider)
        {
        }
    }
}
