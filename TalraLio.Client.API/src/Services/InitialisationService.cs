/*
 * Lets a caller preload the database only while the session is still uninitialised, then hands
 * creation to the database initialiser with the caller's cancellation token.
 */
using System;
using System.Threading;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Data;
using TalraLio.Client.API.Services.Interfaces;

namespace TalraLio.Client.API.Services
{
    internal class InitialisationService : IInitialisationService
    {
        private readonly ISessionInfo _sessionInfo;
        private readonly IDBInitialiser _dbInitialiser;

        public InitialisationService(ISessionInfo sessionInfo, IDBInitialiser dbInitialiser)
        {
            _sessionInfo = sessionInfo;
            _dbInitialiser = dbInitialiser;
        }

        public void PreloadDatabase(CancellationToken cancellationToken)
        {
            // Any other session state throws before the database is touched.
            if (_sessionInfo.State != SessionState.Uninitialized)
            {
                throw new InvalidOperationException("Cannot preload the database once the client has already logged into TalraLio.");
            }

            // An already-cancelled token throws OperationCanceledException here, so no database
            // creation starts.
            cancellationToken.ThrowIfCancellationRequested();

            _dbInitialiser.CreateDummyDatabase(cancellationToken);
        }
    }
}
