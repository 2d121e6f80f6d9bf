/*
 * Identifies where a dictation came from. The values are fixed and stored as numbers, so existing
 * numbers must stay unchanged.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ServiceModel;

namespace TalraLio.Core
{
    public enum DictationSource
    {
        /// <summary>
        /// All is -1, outside the range of the real sources.
        /// </summary>
        All = -1,
        Unspecified = 0,
        EmailGateway = 4,
        WebClient = 5,
        WindowsMobile = 6,
        BlackBerry = 7,
        HostedServicesClient = 8,
        TaskImport = 9,
        TalraLioGo = 10,
        iPhone = 11,
        Android = 12,
        BlackBerry10 = 13,
        WindowsPhone = 14,
        TalraLioNow = 15,
        TalraLioGoForWindows = 16,
        TalraLioGoForWindowsPhone = 17,
        Hub = 18,
        /// <summary>
        /// Obsolete: any use produces a compiler warning.
        /// </summary>
        [Obsolete("No longer in use")]
        ServiceProviderGateway = 19,
        MobileAPI = 20,
        Api = 21,

        // Sources the client names (018 REST task mapping, 019, 066); new numbers, none reused.
        Unknown = Unspecified,
        /// <summary>
        /// New sources continue from 22, after Api (21).
        /// </summary>
        Template = 22,
        Pc = 23,
        Web = 24,
        Ios = 25,
        Email = 26,
        RingCentral = 27,
        MSTeams = 28,
        IProgress = 29,
        ePad = 30,
        WorkbenchTask = 31
    }
}
