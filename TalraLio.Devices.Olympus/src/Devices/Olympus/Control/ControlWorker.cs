/*
 * Turns notifications from a dictation device into recorder commands and keeps the device's insert
 * and record LEDs in step with the recorder. Device connect and disconnect events arrive through
 * the device manager wrapper, asynchronously by default. Button pushes and releases are routed to
 * per-button handlers that send button-down, button-up or one-shot commands through _bhCommand.
 * Commands coming back from the recorder through OnRecorderCommand update the LEDs. _insertMode,
 * _released and _lastCommandReleased are shared between both paths, so a button event and the
 * recorder command that follows it depend on each other's state.
 */
using System;
using System.Windows.Forms;
using TalraLio.GalveVex;
using TalraLio.Common.Devices;
using TalraLio.Core.Wrappers;
using TalraLio.Interop2;
using TalraLio.Interop2.SoltaRel;
using DateTime = System.DateTime;

namespace TalraLio.Devices.Olympus.Control
{
	internal partial class ControlWorker : IControlWorker
	{
		private readonly IDeviceManagerWrapper _deviceManagerWrapper;
		private readonly IMarshal _marshal;
		private readonly IEOLTimer _eolTimer;
		/// <summary>
		/// Passed to the EOL timer on every FuncA release together with the current time.
		/// </summary>
		private readonly int _eolThreshold;
		/// <summary>
		/// Insert or overwrite state: flipped by the insert button and set by INSERT/OVERWRITE
		/// recorder commands. It is sent to the device with every insert and record LED update.
		/// </summary>
		private bool _insertMode;
		private IBHCommand _bhCommand;
		private OADevice _device;
		/// <summary>
		/// True when the most recent button event was a release; OnRecorderCommand uses it to
		/// decide whether unlisted commands turn the record LED off.
		/// </summary>
		private bool _released;
		/// <summary>
		/// SetRecordLED reads the value RECORD as "record LED is on". Starting at ACTIVATE means
		/// the first RECORD command turns the LED on.
		/// </summary>
		private CommandType _lastCommandReleased = CommandType.BHCOMMAND_ACTIVATE;

		/// <summary>
		/// When true, device notifications are handled on a delegate's asynchronous call rather
		/// than on the caller's thread; false runs them inline.
		/// </summary>
		internal bool AsyncDeviceNotify { get; set; } = true;

		private delegate void DeviceNotifyDelegate(oaDeviceEvent eventType, uint deviceHandle);

		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		internal ControlWorker(DeviceType deviceType, int eolThreshold) :
			this(new DeviceManagerWrapper(deviceType, false, new MarshalWrapper()), new MarshalWrapper(), new EOLTimer(), eolThreshold)
		{
		}

		/// <summary>
		/// Injection constructor; the parameterless path above builds the real wrappers and an EOL
		/// timer.
		/// </summary>
		internal ControlWorker(IDeviceManagerWrapper deviceManagerWrapper, IMarshal marshal, IEOLTimer eolTimer, int eolThreshold)
		{
			_marshal = marshal;
			_deviceManagerWrapper = deviceManagerWrapper;
			_eolTimer = eolTimer;
			this._eolThreshold = eolThreshold;
		}
	
		public void Disconnect()
		{
			// Unsubscribing first stops connect or disconnect notifications from racing with the
			// teardown below.
			_deviceManagerWrapper.OnDeviceNotify -= DeviceManager_OnDeviceNotify;

			if (_device != null)
			{
				DisconnectDevice();
			}

			_deviceManagerWrapper.Terminate();
			_bhCommand = null;
		}

		/// <summary>
		/// Pushes the current insert state to the device and switches the record LED off.
		/// </summary>
		private void ResetDevice()
		{
			SetInsertLED();
			TurnRecordLEDOff();
		}
		
		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		private void DeviceManager_OnDeviceNotify(oaDeviceEvent deviceEvent, uint hDevice)
		{
			if (AsyncDeviceNotify)
			{
				DeviceNotifyDelegate deviceNotifyDelegate = OnDeviceNotify;
				// The delegate itself is passed as state so the callback can call EndInvoke on the
				// same instance.
				deviceNotifyDelegate.BeginInvoke(deviceEvent, hDevice, DeviceNotifyCallback, deviceNotifyDelegate);
			}
			else
			{
				OnDeviceNotify(deviceEvent, hDevice);
			}
		}

		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		private void DeviceNotifyCallback(IAsyncResult ar)
		{
			DeviceNotifyDelegate del = (DeviceNotifyDelegate)ar.AsyncState;
			// EndInvoke completes the asynchronous call and rethrows any exception raised inside
			// OnDeviceNotify.
			del.EndInvoke(ar);
		}

		private void OnDeviceNotify(oaDeviceEvent eventtype, uint devicehandle)
		{
			switch (eventtype)
			{
				case oaDeviceEvent.OA_EVENT_DEVICE_CONNECT:
					// Only the first connected device is taken; later connects are ignored until a
					// disconnect clears _device.
					if (_device == null)
					{
						_device = _deviceManagerWrapper.GetDevice(devicehandle);
						this.SetupDevice();
					}

					break;
				case oaDeviceEvent.OA_EVENT_DEVICE_DISCONNECT:
					if (_device != null)
					{
						this.DisconnectDevice();
					}

					break;
				default:
					return; // do nothing more.
			}
		}

		public void OnRecorderCommand(CommandType command)
		{
			switch (command)
			{
				case CommandType.BHCOMMAND_INSERT:
					{
						_insertMode = true;
						SetInsertLED();
						break;
					}

				case CommandType.BHCOMMAND_OVERWRITE:
					{
						_insertMode = false;
						SetInsertLED();
						break;
					}

				case CommandType.BHCOMMAND_RECORD:
					SetRecordLED();
					break;
				case CommandType.BHCOMMAND_ACTIVATE:
					break;
				default:
					// Any other command turns the record LED off, but only if the last button
					// event was a release; during a held button the LED is left alone.
					if (_released)
					{
						TurnRecordLEDOff();
					}
					break;
			}
		}

		private void DeviceOnButtonNotify(oaButtonID buttonId, oaFunctionID functionId, oaButtonEvent buttonEvent)
		{
			// Set for every button, including ones the switch below ignores.
			_released = buttonEvent == oaButtonEvent.OA_EVENT_BUTTON_RELEASE;
			switch (buttonId)
			{
				case oaButtonID.OA_BUTTONID_FUNC_A:
					HandleFuncAButton(buttonEvent);
					break;
				case oaButtonID.OA_BUTTONID_PLAY:
					HandlePlayButton(buttonEvent);
					break;
				case oaButtonID.OA_BUTTONID_STOP:
					HandleStopButton(buttonEvent);
					break;
				case oaButtonID.OA_BUTTONID_REC:
					HandleRecordButton(buttonEvent);
					break;
				case oaButtonID.OA_BUTTONID_FF:
					HandleFastForwardButton(buttonEvent);
					break;
				case oaButtonID.OA_BUTTONID_REW:
					HandleRewindButton(buttonEvent);
					break;
				case oaButtonID.OA_BUTTONID_FUNC_B:
				// FUNC_B and INSERT both toggle insert mode.
				case oaButtonID.OA_BUTTONID_INSERT:
					HandleInsertButton(buttonEvent);
					break;
				case oaButtonID.OA_BUTTONID_REV:
					HandleRevButton(buttonEvent);
					break;
				case oaButtonID.OA_BUTTONID_VOLUMEDOWN:
				// Volume buttons are received but produce no command.
				case oaButtonID.OA_BUTTONID_VOLUMEUP:
					break;
			}
		}

		private void HandleFuncAButton(oaButtonEvent buttonEvent)
		{
			// EOL is sent on release only, and only when the timer accepts this release for the
			// threshold and current time.
			if (buttonEvent == oaButtonEvent.OA_EVENT_BUTTON_RELEASE && _eolTimer.ShouldEOLBeProcessed(_eolThreshold, DateTime.Now))
			{			
				_bhCommand.DoCommand(CommandType.BHCOMMAND_EOL);
				_lastCommandReleased = CommandType.BHCOMMAND_EOL;
			}
		}

		
		private void HandlePlayButton(oaButtonEvent buttonEvent)
		{
			if (buttonEvent == oaButtonEvent.OA_EVENT_BUTTON_PUSH)
			{
				// Slide-type devices get a stop press and release before play. Other button types
				// send the play/stop toggle instead.
				if (_device.ButtonType == oaButtonType.OA_BUTTONTYPE_SLIDE)
				{
					ResetStopButton();
					_bhCommand.DoButtonDown(CommandType.BHCOMMAND_PLAY);
				}
				else
				{
					_bhCommand.DoButtonDown(CommandType.BHCOMMAND_PSTOGGLE);
				}
			}
			else if (buttonEvent == oaButtonEvent.OA_EVENT_BUTTON_RELEASE)
			{
				if (_device.ButtonType == oaButtonType.OA_BUTTONTYPE_SLIDE)
				{
					_bhCommand.DoButtonUp(CommandType.BHCOMMAND_PLAY);
					_lastCommandReleased = CommandType.BHCOMMAND_PLAY;
				}
				else
				{
					_bhCommand.DoButtonUp(CommandType.BHCOMMAND_PSTOGGLE);
					_lastCommandReleased = CommandType.BHCOMMAND_PSTOGGLE;
				}
			}
		}

		private void HandleStopButton(oaButtonEvent buttonEvent)
		{
			if (buttonEvent == oaButtonEvent.OA_EVENT_BUTTON_PUSH)
			{
				if (_device.ButtonType == oaButtonType.OA_BUTTONTYPE_SLIDE)
				{
					ResetStopButton();
				}

				_bhCommand.DoButtonDown(CommandType.BHCOMMAND_STOP);
			}
			else if (buttonEvent == oaButtonEvent.OA_EVENT_BUTTON_RELEASE)
			{
				_bhCommand.DoButtonUp(CommandType.BHCOMMAND_STOP);
				_lastCommandReleased = CommandType.BHCOMMAND_STOP;
			}
		}

		private void HandleRecordButton(oaButtonEvent buttonEvent)
		{
			if (buttonEvent == oaButtonEvent.OA_EVENT_BUTTON_PUSH)
			{
				if (_device.ButtonType == oaButtonType.OA_BUTTONTYPE_SLIDE)
				{
					ResetStopButton();
				}

				_bhCommand.DoButtonDown(CommandType.BHCOMMAND_RECORD);
			}
			else if (buttonEvent == oaButtonEvent.OA_EVENT_BUTTON_RELEASE)
			{
				// Unlike the other release handlers this leaves _lastCommandReleased unchanged, so
				// the RECORD value there comes only from SetRecordLED.
				_bhCommand.DoButtonUp(CommandType.BHCOMMAND_RECORD);
			}
		}

		private void HandleFastForwardButton(oaButtonEvent buttonEvent)
		{
			if (buttonEvent == oaButtonEvent.OA_EVENT_BUTTON_PUSH)
			{
				_bhCommand.DoButtonDown(CommandType.BHCOMMAND_FASTFORWARD);
			}
			else if (buttonEvent == oaButtonEvent.OA_EVENT_BUTTON_RELEASE)
			{
				_bhCommand.DoButtonUp(CommandType.BHCOMMAND_FASTFORWARD);
				_lastCommandReleased = CommandType.BHCOMMAND_FASTFORWARD;
			}
		}

		private void HandleRewindButton(oaButtonEvent buttonEvent)
		{
			if (buttonEvent == oaButtonEvent.OA_EVENT_BUTTON_PUSH)
			{
				_bhCommand.DoButtonDown(CommandType.BHCOMMAND_REWIND);
			}
			else if (buttonEvent == oaButtonEvent.OA_EVENT_BUTTON_RELEASE)
			{
				_bhCommand.DoButtonUp(CommandType.BHCOMMAND_REWIND);
				_lastCommandReleased = CommandType.BHCOMMAND_REWIND;
			}
		}

		private void HandleInsertButton(oaButtonEvent buttonEvent)
		{
			// Only the push toggles; the release is ignored. Each push sends the opposite of the
			// current mode and then flips _insertMode.
			if (buttonEvent == oaButtonEvent.OA_EVENT_BUTTON_PUSH)
			{
				if (_insertMode == true)
				{
					_bhCommand.DoCommand(CommandType.BHCOMMAND_OVERWRITE);
					_lastCommandReleased = CommandType.BHCOMMAND_OVERWRITE;
					_insertMode = false;
				}
				else
				{
					_bhCommand.DoCommand(CommandType.BHCOMMAND_INSERT);
					_lastCommandReleased = CommandType.BHCOMMAND_INSERT;
					_insertMode = true;
				}
			}
		}

		private void HandleRevButton(oaButtonEvent buttonEvent)
		{
			if (buttonEvent == oaButtonEvent.OA_EVENT_BUTTON_PUSH)
			{
				if (_device.ButtonType == oaButtonType.OA_BUTTONTYPE_SLIDE)
				{
					ResetStopButton();
				}

				// REV sends the same REWIND command as the rewind button, with the added stop
				// reset for slide devices.
				_bhCommand.DoButtonDown(CommandType.BHCOMMAND_REWIND);
			}
			else if (buttonEvent == oaButtonEvent.OA_EVENT_BUTTON_RELEASE)
			{
				_bhCommand.DoButtonUp(CommandType.BHCOMMAND_REWIND);
				_lastCommandReleased = CommandType.BHCOMMAND_REWIND;
			}
		}

		private void ResetStopButton()
		{
			// A full stop press and release, in that order, issued before the new command's
			// button-down.
			_bhCommand.DoButtonDown(CommandType.BHCOMMAND_STOP);
			_bhCommand.DoButtonUp(CommandType.BHCOMMAND_STOP);
		}

		private void SetInsertLED()
		{
			_deviceManagerWrapper.SetInsertLEDOnDevice(_device, _insertMode);
		}

		private void SetRecordLED()
		{
			// Toggles the LED. The first RECORD turns it on and stores RECORD, and a second RECORD
			// turns it off and stores ACTIVATE. Any release between them, such as PLAY, overwrites
			// RECORD, so the next RECORD turns the LED on again.
			if (_lastCommandReleased == CommandType.BHCOMMAND_RECORD)
			{
				TurnRecordLEDOff();
				_lastCommandReleased = CommandType.BHCOMMAND_ACTIVATE;
			}
			else
			{
				_deviceManagerWrapper.SetRecordLEDOnDevice(_device, true, _insertMode);
				_lastCommandReleased = CommandType.BHCOMMAND_RECORD;
			}
		}

		private void TurnRecordLEDOff()
		{
			_deviceManagerWrapper.SetRecordLEDOnDevice(_device, false, _insertMode);
		}
	}
}
