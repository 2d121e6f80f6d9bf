/*
 * Builds the text of a resync request from the client's stored sync timestamps and a locale-change
 * flag, and supplies a SyncResponse to parse the reply. The constructor copies the timestamps once
 * into readonly fields. GetCommand then writes them, with fixed values, into a parameter
 * dictionary that BuildCommand turns into the outgoing message.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using TalraLio.Client.API.Comms.Session.Responses;
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Comms.Session.Commands
{
    /// <summary>
    /// Resync request; null timestamps send a timestamp of 0 and "0" for both dates.
    /// </summary>
    internal class SyncCommand : BaseCommand
    {
       private readonly long _timeStamp;
       private readonly DateTime? _lastResync;
       private readonly DateTime? _lastFullRefresh;

       private readonly bool _localeChanged;

       public SyncCommand(SyncTimestamps timestamps, bool localeChanged)
        {
            _localeChanged = localeChanged;
            if (timestamps != null)
            {
                _timeStamp = timestamps.Timestamp;
                _lastResync = timestamps.LastResync;
                _lastFullRefresh = timestamps.LastFullRefresh;
            }
        }

        public override string GetCommand()
        {
            // "Data" and "Date" are always "0". The timestamp is "0x" followed by 16 zero-padded
            // uppercase hex digits, so 255 gives "0x00000000000000FF" and -1 gives
            // "0xFFFFFFFFFFFFFFFF".
            var commandParameters = new Dictionary<string, string>
            {
                { "Function", "Request Update" },
                { "Data", "0" },
                { "Date", "0" },
                { "Timestamp", $"0x{_timeStamp.ToString("X16")}" },
                { "LastFullRefresh", GetFormattedDate(_lastFullRefresh)},
                { "LastResync", GetFormattedDate(_lastResync) },
            };

            // The LocaleChange key is added only when the flag is set; otherwise it is left out
            // rather than sent as "0".
            if (_localeChanged)
            {
                commandParameters.Add("LocaleChange", "1");
            }

            return BuildCommand(commandParameters);
        }

        public override MessageType Type => MessageType.Resync;

        public override IResponse GetResponse()
        {
            return new SyncResponse();
        }

        private static string GetFormattedDate(DateTime? date)
        {
            // OLE Automation date formatted with the invariant culture, so the decimal separator does not
            // vary by locale.
            return date == null ? "0" : date.Value.ToOADate().ToString(CultureInfo.InvariantCulture);
        }
    }
}
