/*
 * Declares an internal worker that looks up one office by its Guid.
 */
namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    using System;
    using Model;

    internal interface ICompanyWorker
    {
        Office GetOfficeById(Guid officeId);
    }
}
