using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using TalraLio.Client.API.Comms.Session.Helper;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Synchronisation.Collections;
using TalraLio.Client.API.Synchronisation.Helpers;
using TalraLio.NetCommon;

namespace TalraLio.Client.API.Synchronisation
{
    /// <summary>
    /// The public surface of <see cref="MessageParser"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface IMessageParser
    {
        SyncHeader GetHeader(string message);
        SyncContent GetContent(string message);
    }
}
