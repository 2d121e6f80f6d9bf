/*
 * Reads the maximum auxiliary file size from app settings through the injected IConfigEditor on
 * every get, with no caching. It falls back to a fixed default when reading or converting fails.
 */
using System;
using TalraLio.Client.Common.Configuration;
using TalraLio.Core;
using TalraLio.Logging;
using TalraLio.NetCommon;
using TalraLio.Now.Infrastructure.Interfaces;

namespace TalraLio.Now.Infrastructure.Helpers
{
    public class ApplicationSettingsHelper : IApplicationSettingsHelper
    {
        private readonly IConfigEditor _configEditor;

        public const string MaxAuxFileSizeValueName = "MaxAuxFileSize";
        /// <summary>
        /// 64 * 1024 * 1024 = 67,108,864 bytes.
        /// </summary>
        public const int MaxAuxFileSizeDefaultValue = 64 * 1024 * 1024;

        public ApplicationSettingsHelper(IConfigEditor configEditor)
        {
            _configEditor = configEditor;
        }

        public int MaximumAuxiliaryFileSizeInBytes
        {
            get
            {
                try
                {
                    // A value that is not a number or does not fit in an Int32 throws here and
                    // takes the fallback below.
                    return Convert.ToInt32(_configEditor.GetAppSetting(MaxAuxFileSizeValueName));
                }
                catch (Exception ex)
                {
                    // The exception is passed to CalriNor.Exception and is not rethrown, so
                    // callers always get a number.
                    CalriNor.Exception(ex);
                    return MaxAuxFileSizeDefaultValue;
                }
            }
        }
    }
}
