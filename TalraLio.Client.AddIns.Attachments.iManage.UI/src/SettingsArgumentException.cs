/*
 * Exception for invalid settings with an optional message; Main catches it apart from other
 * exceptions.
 */
using System;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI
{
    internal class SettingsArgumentException : Exception
    {
        public SettingsArgumentException()
        {
        }

        public SettingsArgumentException(string message) : base(message)
        {
        }
    }

}
