/*
 * Decides whether the current user may start an ambient task by combining two checks: whether the
 * integration service returns any configuration for one fixed integration id, and a flag on the
 * current user manager. The configuration lookup runs at most once per instance, and its answer,
 * including the case of a missing service, is cached for every later call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Interfaces;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class AmbientEligibilityHelper : IAmbientEligibilityHelper
    {
        internal const string AmbientIntegrationId = "6118d44f-4e88-4f7d-bdf9-26cf6b348408";

        private readonly IIntegrationService _integrationService;
        private readonly ICurrentUserManager _currentUserManager;
        /// <summary>
        /// Null until the first lookup and holds the cached answer afterwards, so a later change in
        /// configuration is not seen by this instance.
        /// </summary>
        private bool? _hasAmbientConfiguration;

        public AmbientEligibilityHelper(
            ISession session, 
            ICurrentUserManager currentUserManager
        )
        {
            if( session is null )
                throw new ArgumentNullException( "session" );

            if( currentUserManager == null )
                throw new ArgumentNullException( nameof( currentUserManager ) );

            this._integrationService = session.GetService<IIntegrationService>();
            this._currentUserManager = currentUserManager;
        }

        private bool HasAmbientConfiguration()
        {
            if( this._hasAmbientConfiguration.HasValue )
                return this._hasAmbientConfiguration.Value;

            // With no service there can be no configuration, and false is cached so the check is
            // not repeated.
            if( this._integrationService is null )
            {
                this._hasAmbientConfiguration = false;
                return false;
            }

            IEnumerable<IntegrationConfiguration> integrationConfigurations = this._integrationService.GetConfigs(
                new[] { Guid.Parse( AmbientIntegrationId ) }
            );

            // A null result and an empty result both count as no configuration.
            this._hasAmbientConfiguration = ( integrationConfigurations != null ) && integrationConfigurations.Any();
            return this._hasAmbientConfiguration.Value;
        }

        public bool CanCreateAmbientTask()
        {
            // The && short-circuits, so the user flag is read only when a configuration exists;
            // the first call here also triggers the one-time lookup.
            return this.HasAmbientConfiguration() && this._currentUserManager.UserCanCreateAmbientSession;
        }
    }
}
