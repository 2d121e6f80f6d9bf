/*
 * Exposes site data through a worker. Construction hands the worker and task factory to
 * BaseService, and GetSiteData reads a single record directly from that same worker.
 */
using System.Threading.Tasks;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Workers.Interfaces;

namespace TalraLio.Client.API.Services
{
    internal class SecurityService : BaseService<SiteData, Model.SiteData>, ISecurityService
    {
        readonly ISiteDataWorker _siteDataWorker;
        
        public SecurityService(ISiteDataWorker siteDataWorker, TaskFactory taskFactory) : base(siteDataWorker, taskFactory)
        {
            _siteDataWorker = siteDataWorker;
        }

        public Model.SiteData GetSiteData()
        {
            return _siteDataWorker.GetSingle();
        }
    }
}
