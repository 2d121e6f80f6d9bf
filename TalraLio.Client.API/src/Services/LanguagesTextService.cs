using System;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Workers.Interfaces;

namespace TalraLio.Client.API.Services
{
    /// <summary>
    /// Handles the HTTP requests for all multiple language API calls.
    /// </summary>
    public class LanguagesTextService : ILanguagesTextService
    {
        private readonly ILanguagesTextWorker _languagesTextWorker;
        private readonly Logging.ILogger _logger;

        /// <summary>
        /// Both dependencies are required. A null argument fails at construction rather than at
        /// first use.
        /// </summary>
        public LanguagesTextService(ILanguagesTextWorker languagesTextWorker, Logging.ILogger logger)
        {
            if (languagesTextWorker == null)
            {
                throw new ArgumentNullException(nameof(languagesTextWorker));
            }

            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            _languagesTextWorker = languagesTextWorker;
            _logger = logger;
        }

        /// <summary>
        /// Returns the Language Text data based on Language Text ID.
        /// </summary>
        /// <param name="languageTextId">The Language Text Guid.</param>
        /// <returns>A LanguageText matching the specified ID.
        /// </returns>
        /// <exception cref="ApiException">
        /// If it fails to call API or maps the response.
        /// </exception>
        public LanguageText GetById(Guid languageTextId)
        {
            try
            {
                return _languagesTextWorker.GetById(languageTextId);
            }
            catch (ApiException)
            {
                // Client-specific exceptions
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException("Failed to get language text by Id.", _logger);
            }
        }
    }
}
