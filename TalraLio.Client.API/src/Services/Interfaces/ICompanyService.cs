/*
 * Declares a client service that looks up one office by its Guid.
 */
namespace TalraLio.Client.API.Services.Interfaces
{
    using System;
    using Model;

    public interface ICompanyService : IClientService
    {
        Office GetOfficeById(Guid officeId);
    }
}
