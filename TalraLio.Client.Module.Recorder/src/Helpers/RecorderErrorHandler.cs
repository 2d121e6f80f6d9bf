/*
 * Turns audio error messages from the Interop2 error configuration into recorder notifications,
 * and holds them back until the recorder is ready. Subscribe registers the instance as the error
 * handler. Each DisplayError call maps the message to an AudioError, then either shows it through
 * the dispatcher while active or queues it. Activate shows the queued errors and Deactivate goes
 * back to queuing, with _lock guarding both the flag and the queue. RecorderErrorHelper builds
 * titled warning notifications and confirmations, choosing caption and content per AudioError or
 * ErrorCode.
 */
using TalraLio.Client.Audio;
using TalraLio.Client.Audio.Events;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Common.Infrastructure.Properties;
using TalraLio.Core;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    /// <summary>
    /// Starts inactive, so errors reported before the first Activate call are queued rather than
    /// shown.
    /// </summary>
    internal class RecorderErrorHandler : IRecorderErrorHandler, Interop2.IBHErrorHandler, IRecorderErrorHandlerActivator
    {
        /// <summary>
        /// Held by DisplayError, Activate, Deactivate and ClearUnknownErrors. Because of this, no
        /// error can be queued after Activate has drained the queue and set _active.
        /// </summary>
        private readonly object _lock = new object();
        private readonly Interop2.IBHErrorConfiguration _errorConfiguration;
        private readonly INotificationService _notificationService;
        private readonly IAudioUtilities _audioUtilities;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Not readonly because ClearUnknownErrors swaps in a filtered queue. Errors keep their
        /// order of arrival.
        /// </summary>
        private Queue<AudioError> _pendingErrors;
        private readonly IApplicationDispatcherWrapper _dispatcherWrapper;
        private bool _active;

        public RecorderErrorHandler(IErrorHandlerProvider errorHandlerProvider,
                                    INotificationService notificationService,
                                    IAudioUtilities audioUtilities,
                                    IApplicationDispatcherWrapper dispatcherWrapper,
                                    IEventAggregator eventAggregator)
        {
            // The error configuration is fetched once here, and both Subscribe and Unsubscribe go
            // through it.
            _errorConfiguration = errorHandlerProvider.GetErrorHandler();
            _notificationService = notificationService;
            _audioUtilities = audioUtilities;
            _pendingErrors = new Queue<AudioError>();
            _dispatcherWrapper = dispatcherWrapper;
            _eventAggregator = eventAggregator;
        }

        public void Subscribe()
        {
            // Hands this instance, as its Interop2.IBHErrorHandler, to the error configuration
            // obtained in the constructor.
            _errorConfiguration.RegisterErrorHandler(this);
        }

        public void Unsubscribe()
        {
            // Registers null in place of this instance. Errors already queued stay in
            // _pendingErrors.
            _errorConfiguration.RegisterErrorHandler(null);
        }

        /// <summary>
        /// Queued errors are raised directly on the calling thread while _lock is held, not through
        /// the dispatcher as in DisplayError. Device errors queued while inactive come out as plain
        /// notifications, so no AudioErrorEvent is published for them.
        /// </summary>
        public void Activate()
        {
            lock (_lock)
            {
                _active = true;

                // Report any accumulated errors now...
                while (_pendingErrors.Any())
                {
                    var error = _pendingErrors.Dequeue();
                    _notificationService.RaiseNotification(RecorderErrorHelper.GetNotification(error));
                }
            }
        }

        public void Deactivate()
        {
            lock (_lock)
            {
                // Errors arriving after this are queued again until the next Activate.
                _active = false;
            }
        }

        /// <summary>
        /// Rebuilds the queue, keeping only specific errors in their original order. For example,
        /// NoDevice, AudioError, NoPlaybackDevice becomes NoDevice, NoPlaybackDevice.
        /// </summary>
        public void ClearUnknownErrors()
        {
            lock (_lock)
            {
                var newQueue = new Queue<AudioError>();

                while (_pendingErrors.Count > 0)
                {
                    var error = _pendingErrors.Dequeue();
                    if (error != AudioError.AudioError) // Unspecified audio errors are dropped, only specific errors are kept
                        newQueue.Enqueue(error);
                }

                _pendingErrors = newQueue;
            }
        }

        /// <summary>
        /// The message is mapped to an AudioError by IAudioUtilities before the active check, so
        /// queued errors and shown errors use the same mapping.
        /// </summary>
        public void DisplayError(string message, int level)
        {
            AudioError error;

            lock (_lock)
            {
                error = _audioUtilities.GetAudioError(message);

                if (_active)
                {
                    // A missing recording or playback device asks for confirmation, which defaults
                    // to confirmed. Only a confirmed answer publishes AudioErrorEvent carrying the
                    // error.
                    if (error == AudioError.NoRecordingDevice
                        || error == AudioError.NoPlaybackDevice)
                    {
                        // The dispatcher call is queued, not waited on, so _lock is never held
                        // while the UI thread is needed.
                        _dispatcherWrapper.BeginInvoke(() =>
                        {
                            _notificationService.RaiseConfirmation(
                                RecorderErrorHelper.GetConfirmation(error, true, (x) =>
                                {
                                    if (x.Confirmed)
                                    {
                                        _eventAggregator.GetEvent<AudioErrorEvent>().Publish(error);
                                    }
                                }));
                        });
                    }
                    else
                    {
                        // Report immediately
                        _dispatcherWrapper.BeginInvoke(() =>
                        {
                            // Every other error, the unspecified AudioError included, is shown as
                            // a notification with no callback.
                            _notificationService.RaiseNotification(RecorderErrorHelper.GetNotification(error));
                        });
                    }
                }
                else
                {
                    // Accumulate errors until Activate is called...
                    _pendingErrors.Enqueue(error);
                }
            }
        }
    }

    /// <summary>
    /// Builds the recorder's notifications and confirmations. Every one carries the recorder window
    /// title and starts as a Warning.
    /// </summary>
    internal static class RecorderErrorHelper
    {
        /// <summary>
        /// Caption, content and a possible change of message type come from SetCaptionAndContent.
        /// The callback is optional and may be null.
        /// </summary>
        internal static DetailedNotification GetNotification(AudioError error, Action<INotification> callback = null)
        {
            var notification = new DetailedNotification()
            {
                Title = global::TalraLio.Client.Common.Infrastructure.Properties.Resources.RecorderWindowTitle,
                Callback = callback,
                MessageType = MessageType.Warning
            };

            SetCaptionAndContent(error, notification);

            return notification;
        }

        /// <summary>
        /// Uses the same mapping as GetNotification, plus DefaultConfirmed, which DisplayError sets
        /// to true for device errors.
        /// </summary>
        internal static DetailedConfirmation GetConfirmation(AudioError error, bool defaultConfirmed = false, Action<IConfirmation> callback = null)
        {
            var confirmation = new DetailedConfirmation()
            {
                Title = global::TalraLio.Client.Common.Infrastructure.Properties.Resources.RecorderWindowTitle,
                DefaultConfirmed = defaultConfirmed,
                Callback = callback,
                MessageType = MessageType.Warning
            };

            SetCaptionAndContent(error, confirmation);

            return confirmation;
        }

        /// <summary>
        /// Maps task-update failures. A null code, or any code not listed, gets the generic
        /// update-failed content under the update-failed caption.
        /// </summary>
        internal static DetailedNotification GetNotification(ErrorCode? error)
        {
            var notification = new DetailedNotification()
            {
                Title = global::TalraLio.Client.Common.Infrastructure.Properties.Resources.RecorderWindowTitle,
                Caption = Properties.Resources.UpdateFailedCaption,
                MessageType = MessageType.Warning
            };

            if (error.HasValue)
            {
                switch (error.Value)
                {
                    case ErrorCode.TaskDoesntExist:
                        notification.Content = Properties.Resources.UpdateFailedTaskDoesntExist;
                        break;
                    case ErrorCode.FileCreationFailed:
                        notification.Content = Properties.Resources.UpdateFailedFileCreationFailed;
                        break;
                    case ErrorCode.InvalidTaskForWorkflow:
                        notification.Content = Properties.Resources.UpdateFailedDissallowedType;
                        break;
                    case ErrorCode.TranscriptionDownloadFailed:
                        // This is the only case that replaces both caption and content.
                        notification.Caption = Properties.Resources.TranscriptionDownloadFailedCaption;
                        notification.Content = Properties.Resources.TranscriptionDownloadFailedContent;
                        break;
                    case ErrorCode.TaskStepHasError:
                        // Here only the caption changes and Content is never assigned, so it keeps
                        // the value DetailedNotification is created with.
                        notification.Caption = Properties.Resources.TaskStepHasErrorMessage;
                        break;
                    default:
                        notification.Content = Properties.Resources.UpdateFailedGeneric;
                        break;
                }
            }
            else
            {
                notification.Content = Properties.Resources.UpdateFailedGeneric;
            }
            return notification;
        }

        /// <summary>
        /// Wraps caller-supplied workflow warning text as the content, under the fixed
        /// workflow-warning caption.
        /// </summary>
        internal static DetailedNotification GetNotification(string warning)
        {
            var notification = new DetailedNotification()
            {
                Title = global::TalraLio.Client.Common.Infrastructure.Properties.Resources.RecorderWindowTitle,
                Caption = Properties.Resources.WorkflowWarningCaption,
                Content = warning,
                MessageType = MessageType.Warning
            };

            return notification;
        }

        /// <summary>
        /// Typed against IDetailedNotification so notifications and confirmations share one
        /// mapping. For example, PlaybackDeviceRemoved gets its own caption and content and stays a
        /// Warning.
        /// </summary>
        private static void SetCaptionAndContent(AudioError error, IDetailedNotification notification)
        {
            switch (error)
            {
                case AudioError.NoRecordingDevice:
                    notification.Caption = Properties.Resources.NoRecordingDeviceCaption;
                    notification.Content = Properties.Resources.NoRecordingDevice;
                    break;
                case AudioError.NoPlaybackDevice:
                    notification.Caption = Properties.Resources.NoPlaybackDeviceCaption;
                    notification.Content = Properties.Resources.NoPlaybackDevice;
                    break;
                case AudioError.AudioChannelNotDetected:
                    notification.Caption = Properties.Resources.AudioChannelNotDetectedCaption;
                    notification.Content = Properties.Resources.AudioChannelNotDetected;
                    break;
                case AudioError.AudioChannelAlreadyInUse:
                    notification.Caption = Properties.Resources.AudioChannelAlreadyInUseCaption;
                    notification.Content = Properties.Resources.AudioChannelAlreadyInUse;
                    break;
                case AudioError.AudioChannelIncompatible:
                    notification.Caption = Properties.Resources.AudioChannelIncompatibleCaption;
                    notification.Content = Properties.Resources.AudioChannelIncompatible;
                    break;
                case AudioError.AudioChannelTerminalServer:
                    notification.Caption = Properties.Resources.AudioChannelRequiresTerminalServerCaption;
                    notification.Content = Properties.Resources.AudioChannelRequiresTerminalServer;
                    break;
                case AudioError.AudioChannelTerminalServerAddOns:
                    notification.Caption = Properties.Resources.AudioChannelTerminalServerAddOnsCaption;
                    notification.Content = Properties.Resources.AudioChannelTerminalServerAddOns;
                    break;
                case AudioError.NoDevice:
                    notification.Caption = Properties.Resources.NoDeviceDetectedCaption;
                    notification.Content = Properties.Resources.NoDeviceDetectedContent;
                    break;
                case AudioError.PlaybackDeviceRemoved:
                    notification.Caption = Properties.Resources.PlaybackDeviceRemovedCaption;
                    notification.Content = Properties.Resources.PlaybackDeviceRemovedContent;
                    break;
                default:
                    // Any error without its own case, including the unspecified AudioError, falls
                    // back to the general text and is raised from Warning to Error.
                    notification.Caption = Properties.Resources.GeneralAudioErrorTitle;
                    notification.Content = Properties.Resources.GeneralAudioError;
                    notification.MessageType = MessageType.Error;
                    break;
            }
        }
    }
}
