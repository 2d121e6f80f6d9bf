/*
 * Exposes a COM-visible object whose public methods script code calls, turning each call into an
 * awaited .NET event and answering with a JSON-serialized JSPostResponse. Each awaiting method
 * builds event data from its arguments and awaits the matching protected invoker. It then returns
 * success with an empty message, or failure with the exception message when parsing or a handler
 * throws. An event with no subscriber counts as success. Configuration is frozen to JSON in the
 * constructor for GetConfigurations, while RefreshToken asks its handler for tokens on each call.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

using Newtonsoft.Json;

namespace Talralio.Client.Module.Healthcare
{
    /// <summary>
    /// AutoDual generates a dual class interface, so COM clients can reach the public methods both
    /// by dispatch name and through the vtable.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class ScriptedMessageHandler: IScriptedMethodsBoundObject
    {
        /// <summary>
        /// Snapshot taken once in the constructor; the AppConfigBridge instance is not kept, so
        /// later edits to it, such as new tokens, never reach GetConfigurations.
        /// </summary>
        private readonly string _appConfigBridgeJson;

        public event Func<SendAppointmentEventArgs, Task> SendAppointmentRequested;

        public event Func<OpenTaskAfterDocumentCreationEventArgs, Task> OpenTaskAfterDocumentCreationRequested;

        public event Func<ScriptedMethodEventArgs, Task> OpenTaskRequested;

        public event Func<IsAmbientOpenedEventArgs, Task> IsAmbientOpenedRequested;

        public event Func<ScriptedMethodEventArgs, Task> ClearAppointmentRequested;

        public event Func<ScriptedMethodEventArgs, Task> DiscardAmbientSessionRequested;

        public event Func<ScriptedMethodEventArgs, Task<TokenRefreshResponse>> RefreshTokenRequested;

        public ScriptedMessageHandler(AppConfigBridge appConfigBridge)
        {
            if(appConfigBridge == null )
            {
                throw new ArgumentNullException(nameof(appConfigBridge), "AppConfigBridge cannot be null");
            }

            // Newtonsoft writes the property names unchanged, so the script sees keys such as
            // IdentityServerUrl and AccessToken.
            _appConfigBridgeJson = JsonConvert.SerializeObject(appConfigBridge);
        }

        /// <summary>
        /// On success this returns {"IsSuccessful":true,"Message":""}; any exception from the
        /// handler is caught, so the script gets a JSON string rather than a fault.
        /// </summary>
        public async Task<string> OpenTaskOnDoubleClick()
        {
            JSPostResponse jsPostResponse = null;
            try
            {
                await OnOpenTaskRequested(new ScriptedMethodEventArgs
                {
                });
                jsPostResponse = new JSPostResponse(true, string.Empty);
            }
            catch (Exception ex)
            {
                jsPostResponse = new JSPostResponse(false, ex.Message);
            }
            return JsonConvert.SerializeObject(jsPostResponse);
        }

        public async Task<string> SendAppointmentInfo(string encounter)
        {
            JSPostResponse jsPostResponse = null;
            try
            {
                SendAppointmentEventArgs eventArgs = new SendAppointmentEventArgs()
                {
                    Encounter = JsonConvert.DeserializeObject<TalraLio.Client.Models.InitialObject.FhirEncounter>(encounter)
                };
                await OnSendAppointmentRequested(eventArgs);
                jsPostResponse = new JSPostResponse(true, string.Empty);
            }
            catch (Exception ex)
            {
                jsPostResponse = new JSPostResponse(false, ex.Message);
            }
            return JsonConvert.SerializeObject(jsPostResponse);
        }

        public async Task<string> ClearAppointmentInfo()
        {
            JSPostResponse jsPostResponse = null;
            try
            {
                await OnClearAppointmentRequested(new ScriptedMethodEventArgs
                {
                });
                jsPostResponse = new JSPostResponse(true, string.Empty);
            }
            catch (Exception ex)
            {
                jsPostResponse = new JSPostResponse(false, ex.Message);
            }
            return JsonConvert.SerializeObject(jsPostResponse);
        }

        public async Task<string> OpenTaskAfterDocumentCreation(string transcript, string document, string audioBase64)
        {
            JSPostResponse jsPostResponse = null;
            try
            {
                byte[] audioBytes = null;
                // Null or empty audio leaves AudioFile null; text that is not valid Base64 throws
                // FormatException, so the handler is skipped and the failure message is returned.
                if (!string.IsNullOrEmpty(audioBase64))
                {
                    audioBytes = Convert.FromBase64String(audioBase64);
                }

                OpenTaskAfterDocumentCreationEventArgs eventArgs = new OpenTaskAfterDocumentCreationEventArgs()
                {
                    Notes = transcript,
                    Document = document,
                    AudioFile = audioBytes
                };

                 await OnOpenTaskAfterDocumentCreationRequested(eventArgs);
                 jsPostResponse = new JSPostResponse(true, string.Empty);
            }
            catch (Exception ex)
            {
                jsPostResponse = new JSPostResponse(false, ex.Message);
            }

            return JsonConvert.SerializeObject(jsPostResponse);
        }

        public async Task<string> IsAmbientSessionOpened(bool isAmbientOpened)
        {
            JSPostResponse jsPostResponse = null;
            try
            {
               await OnIsAmbientOpenedRequested(new IsAmbientOpenedEventArgs
                {
                    IsAmbientOpened = isAmbientOpened
                });
                jsPostResponse = new JSPostResponse(true, string.Empty);
            }
            catch (Exception ex)
            {
                jsPostResponse = new JSPostResponse(false, ex.Message);
            }
            return JsonConvert.SerializeObject(jsPostResponse);
        }

        public async Task<string> DiscardAmbientSession()
        {
            JSPostResponse jsPostResponse = null;
            try
            {
                 await OnDiscardAmbientSessionRequested(new ScriptedMethodEventArgs());
                 jsPostResponse = new JSPostResponse(true, string.Empty);
            }
            catch (Exception ex)
            {
                jsPostResponse = new JSPostResponse(false, ex.Message);
            }
            return JsonConvert.SerializeObject(jsPostResponse);
        }

        /// <summary>
        /// Synchronous and never invokes a handler. Message holds the configuration JSON as a
        /// string, so the script must parse twice: once for the envelope, once for Message.
        /// </summary>
        public string GetConfigurations()
        {
            JSPostResponse jsPostResponse = new JSPostResponse(true, _appConfigBridgeJson);
            return JsonConvert.SerializeObject(jsPostResponse);
        }

        public async Task<string> RefreshToken()
        {
            JSPostResponse jsPostResponse;
            try
            {
                var args = new ScriptedMethodEventArgs();
                // With no subscriber this yields an empty TokenRefreshResponse and thus null
                // tokens; a handler whose task returns null makes the next line throw
                // NullReferenceException, reported as failure.
                var response = await OnRefreshTokenRequested(args);
                // Renames the keys to snake_case, so the inner payload reads
                // {"access_token":...,"id_token":...,"refresh_token":...}, with null values
                // written out as null.
                var result = new
                {
                    access_token = response.AccessToken,
                    id_token = response.IdToken,
                    refresh_token = response.RefreshToken
                };

                jsPostResponse = new JSPostResponse(true, JsonConvert.SerializeObject(result));
            }
            catch (Exception ex)
            {
                jsPostResponse = new JSPostResponse(false, ex.Message);
            }

            return JsonConvert.SerializeObject(jsPostResponse);
        }

        #region Event Invoker

        /// <summary>
        /// In each invoker, ?. yields null when no handler is subscribed and ?? substitutes a
        /// completed task. With several subscribers, Invoke runs them in order but returns only the
        /// last one's task, so only that task is awaited; a synchronous throw from any handler
        /// still propagates. Being virtual, these can be overridden to intercept events.
        /// </summary>
        protected virtual async Task OnSendAppointmentRequested(SendAppointmentEventArgs e)
        {
            await (SendAppointmentRequested?.Invoke(e) ?? Task.CompletedTask);
        }

        protected virtual async Task OnOpenTaskAfterDocumentCreationRequested(OpenTaskAfterDocumentCreationEventArgs e)
        {
            await (OpenTaskAfterDocumentCreationRequested?.Invoke(e) ?? Task.CompletedTask);
        }

        protected virtual async Task OnOpenTaskRequested(ScriptedMethodEventArgs e)
        {
            await (OpenTaskRequested?.Invoke(e) ?? Task.CompletedTask);
        }

        protected virtual async Task OnClearAppointmentRequested(ScriptedMethodEventArgs e)
        {
            await (ClearAppointmentRequested?.Invoke(e) ?? Task.CompletedTask);
        }

        protected virtual async Task OnIsAmbientOpenedRequested(IsAmbientOpenedEventArgs e)
        {
            await (IsAmbientOpenedRequested?.Invoke(e) ?? Task.CompletedTask);
        }

        protected virtual async Task OnDiscardAmbientSessionRequested(ScriptedMethodEventArgs e)
        {
            await (DiscardAmbientSessionRequested?.Invoke(e) ?? Task.CompletedTask);
        }

        protected virtual async Task<TokenRefreshResponse> OnRefreshTokenRequested(ScriptedMethodEventArgs e)
        {
            // The fallback task carries a new empty response rather than null, so RefreshToken
            // reports success with null tokens when nobody handles the event.
            return await (RefreshTokenRequested?.Invoke(e) ?? Task.FromResult(new TokenRefreshResponse()));
        }
        #endregion
    };
}
