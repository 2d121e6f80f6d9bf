using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Rest.Client.Common.Contracts;
using TalraLio.Rest.Client.Tasks.Queries;
using JetBrains.Annotations;
using Refit;
using TalraLio.Rest.Client.Tasks.Models.Config;

namespace TalraLio.Rest.Client.Tasks
{
    /// <summary>
    /// Tenant configuration held by the tasks service: email inboxes, integrations and audio settings.
    /// </summary>
    [PublicAPI]
    [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
    public interface IConfigServiceV1 : IApiContract
    {
        /// <summary>The email inboxes that create tasks, one page at a time.</summary>
        [Get("/tasks/v1/config/email-inboxes")]
        Task<IApiResponse<ICollection<EmailInboxMapping>>> GetEmailInboxes(PagedQueryParameters pagedQueryParameters,
            CancellationToken cancellationToken = default);

        /// <summary>The integrations configured for the tenant, one page at a time.</summary>
        [Get("/tasks/v1/config/integrations")]
        Task<IApiResponse<ICollection<Integration>>> GetIntegrations(PagedQueryParameters pagedQueryParameters,
            CancellationToken cancellationToken = default);

        /// <summary>The audio recording settings.</summary>
        [Get("/tasks/v1/config/audio-settings")]
        Task<IApiResponse<AudioSettingResponse>> GetAudioSettings(CancellationToken cancellationToken = default);
    }
}
