/*
 * Produces error-page HTML by reading a template that ships next to the assembly and putting an
 * icon name, a caption and a message into its {0}, {1} and {2} markers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Utility
{
    public class WebView2ErrorPageGenerator
    {
        /// <summary>
        /// Icon name for each ErrorIcon. An icon without an entry makes LoadErrorPage throw
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<ErrorIcon, string> _errorIcons = new Dictionary<ErrorIcon, string>
        {
            {ErrorIcon.Generic, "error-icon"},
            {ErrorIcon.Offline, "no-signal-icon"},
        };

        private readonly string _htmlTemplatePath = @".\Resources\ErrorPageTemplate.html";

        public string LoadErrorPage(string message)
        {
            // Shortcut that uses the generic icon and the generic caption from resources.
            return LoadErrorPage(
                ErrorIcon.Generic, 
                Properties.Resources.GenericError_Caption, 
                message);
        }

        public string LoadErrorPage(ErrorIcon icon, string caption, string message)
        {
            // The template is read from disk on every call. Markers are replaced in order, so a
            // caption containing '{2}' is itself replaced by the message.
            return File.ReadAllText(GetErrorTemplatePath())
                .Replace("{0}", _errorIcons[icon])
                .Replace("{1}", caption)
                .Replace("{2}", message);
        }

        private string GetErrorTemplatePath()
        {
            // The relative template path is resolved against the executing assembly's folder, not
            // the working directory.
            return Path.Combine(
                Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                _htmlTemplatePath);
        }
    }
}
