using System;
using Unity;

namespace TalraLio.Client.API.Replication.JobHandling
{
    /// <summary>A new job processor from the client API's container for each job run.</summary>
    internal class JobProcessorFactory : IJobProcessorFactory
    {
        private readonly IUnityContainer _container;

        public JobProcessorFactory(IUnityContainer container)
        {
            _container = container ?? throw new ArgumentNullException(nameof(container));
        }

        public IJobProcessor Create()
        {
            return _container.Resolve<JobProcessor>();
        }
    }
}
