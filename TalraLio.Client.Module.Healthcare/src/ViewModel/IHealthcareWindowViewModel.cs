/*
 * The contract between HealthcareWindowView and its view model: read-only settings and credentials
 * for starting the page, three events that carry work from the client to the page, and methods
 * that the page's callbacks reach.
 */
using System;
using System.Threading.Tasks;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Models.InitialObject;
using TalraLio.Core.Credentials;
using Talralio.Client.Module.Healthcare;

namespace TalraLio.Client.Module.Healthcare.ViewModel
{
    /// <summary>
    /// What HealthcareWindowView reads and calls: the page's start-up settings, the current tokens
    /// and the answers to the page's callbacks.
    /// </summary>
    public interface IHealthcareWindowViewModel
    {
        /// <summary>
        /// Raised with a script name and an optional argument for the view to run in the page.
        /// </summary>
        event EventHandler<JsInvokeEventArgs> JSInjected;

        event EventHandler<TaskSavedEventArgs> TaskSent;

        /// <summary>
        /// Carries true when the client is shutting down.
        /// </summary>
        event EventHandler<bool> ShutDown;

        string WebView2IdentityServerUrl { get; }

        string HealthcareApiUrl { get; }

        string HealthcareUiUrl { get; }

        string LocalizedHealthcareUiUrl { get; }

        bool IsAmbientDefault { get; }

        bool IsAmbientEnabled { get; }

        string SelectedAudioDeviceName { get; }

        ITokenCredentials TokenCredentials { get; }

        /// <summary>
        /// Completes with the credentials current after any renewal; the result may be null.
        /// </summary>
        Task<ITokenCredentials> RefreshTokensAsync();

        Task PopulateFormInitialObject(FhirEncounter encounter);

        void ClearFormInitialObject();

        void OpenTaskRequested();

        void OpenTaskAfterDocumentCreationRequested(OpenTaskAfterDocumentCreationEventArgs args);

        void AmbientToggled(IsAmbientOpenedEventArgs args);

        void PublishHealthcareEvent();
    }
}
