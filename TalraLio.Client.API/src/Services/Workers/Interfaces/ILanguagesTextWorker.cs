using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Workers.Interfaces;
using System;
using LanguageText = TalraLio.Client.API.Data.Model.LanguageText;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    /// <summary>
    /// The public surface of <see cref="LanguagesTextWorker"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface ILanguagesTextWorker
    {
        Model.LanguageText GetById(Guid languageTextId);
    }
}
