/*
 * Supplies SiteData, which the file workers take when opening, reading and writing files.
 */
using TalraLio.Client.API.Mapping;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Services.Interfaces
{
    public interface ISecurityService : IClientService
    {
        SiteData GetSiteData();
    }
}
