/*
 * Serializable cache record, derived from ImanageSerializable, that carries a single auth token
 * string.
 */
using TalraLio.Client.AddIns.Attachments.iManage.Common;
using System;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Utility
{
    [Serializable]
    internal sealed class CacheInfo : ImanageSerializable
    {
        public string AuthToken { get; set; }
    }
}
