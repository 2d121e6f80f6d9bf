/*
 * Looks up a single language text entry by its Guid.
 */
using System;

namespace TalraLio.Client.API.Services.Interfaces
{
    using Model;

    public interface ILanguagesTextService : IClientService
    {
        LanguageText GetById(Guid languageTextId);
    }
}
