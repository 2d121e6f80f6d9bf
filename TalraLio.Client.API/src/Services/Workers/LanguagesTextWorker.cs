/*
 * Reads a single language text by its id using RetrieveById from the worker base, and returns that
 * result unchanged as the API model.
 */
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Workers.Interfaces;
using System;
using LanguageText = TalraLio.Client.API.Data.Model.LanguageText;

namespace TalraLio.Client.API.Services.Workers
{
    internal class LanguagesTextWorker : WorkerBase<LanguageText, Model.LanguageText>, ILanguagesTextWorker
    {
        public LanguagesTextWorker(IUnitOfWorkProvider uowProvider, IConverterProvider converterProvider)
            : base(uowProvider, converterProvider)
        {
        }

        /// <summary>
        /// Has no lookup logic of its own, so whatever RetrieveById gives for an unknown id is what
        /// callers receive.
        /// </summary>
        public Model.LanguageText GetById(Guid languageTextId)
        {
            return RetrieveById(languageTextId);
        }
    }
}
