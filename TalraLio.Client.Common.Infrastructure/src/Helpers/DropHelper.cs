/*
 * Inspects a dropped WPF data object and turns its contents into file paths or link details. A
 * drop counts as valid when it carries a file list, the UniformResourceLocator format, or HTML
 * with at least one anchor that has an href. Links come either from the text beside the URL format
 * or from anchors in the HTML clipboard fragment, and links starting with file: or ftp: are
 * rejected. GetFilesDrop merges dropped paths with .url shortcut files written under the temp
 * folder through the file accessor. Outlook drops are read separately as names and memory streams,
 * and repeated names are numbered by counts kept for the life of the instance.
 */
using TalraLio.Client.API.Common.Wrappers;
using HtmlAgilityPack;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Wraps one data object for its lifetime, so create a new instance for each drop; otherwise
    /// duplicate-name counts carry over.
    /// </summary>
    public class DropHelper : IDropHelper
    {
        public const string UniformResourceLocatorFormatKey = "UniformResourceLocator";
        private const string HrefNode = "//a[@href]";
        private const string HrefAttribute = "href";
        private const int MaxFileLength = 252;

        private readonly IDataObject _dataObject;
        /// <summary>
        /// Counts how often each Outlook file name has been seen by this instance;
        /// GetUniqueFilename uses it to build numbered names.
        /// </summary>
        private readonly Dictionary<string, int> _duplicateFilenames;
        private IFileAccessor _fileAccessor;

        public DropHelper(IDataObject dataObject)
        {
            this._dataObject = dataObject;
            this._duplicateFilenames = new Dictionary<string, int>();
        }

        public IFileAccessor FileAccessor
        {
            // Creates the default accessor on first use; the internal setter lets another accessor
            // be swapped in before any shortcut files are written.
            get { return this._fileAccessor ?? (this._fileAccessor = new FileAccessor()); }
            internal set { this._fileAccessor = value; }
        }

        public bool IsValidDrop
        {
            get { return this.IsFileDropPresent() || this.IsUrlDropPresent(); }
        }

        public bool IsValidUrlDrop
        {
            get { return this.IsUrlDropPresent(); }
        }

        private bool IsUrlDropPresent()
        {
            // The URL format alone is enough; the HTML is only parsed when that format is absent.
            if (this._dataObject.GetDataPresent(UniformResourceLocatorFormatKey))
                return true;

            var htmlText = this._dataObject.GetData(DataFormats.Html)?.ToString();

            if (htmlText != null)
            {
                // The HTML clipboard format wraps the markup in a header, so the fragment is
                // extracted before parsing.
                var htmlFragment = HtmlClipboardExtractor.ExtractHtmlFragmentFromClipboardData(htmlText);
                var html = new HtmlDocument();
                html.LoadHtml(htmlFragment);

                // SelectNodes returns null rather than an empty collection when no anchor matches,
                // hence the null check before Count.
                return html.DocumentNode?.SelectNodes(HrefNode) != null && html.DocumentNode?.SelectNodes(HrefNode)
                           .Count > 0;
            }

            return false;
        }

        private bool IsFileDropPresent()
        {
            return this._dataObject.GetDataPresent(DataFormats.FileDrop);
        }

        public bool IsOutlookFileDrop
        {
            get
            {
                // All three formats must be present together for the drop to be treated as coming
                // from Outlook.
                return this._dataObject.GetDataPresent("FileGroupDescriptor") && this._dataObject.GetDataPresent("RenPrivateItem") && this._dataObject.GetDataPresent("FileGroupDescriptorW");
            }
        }

        public List<UrlDropDetails> GetUrlDrop()
        {
            var urlDrop = new List<UrlDropDetails>();

            if (this._dataObject.GetDataPresent(UniformResourceLocatorFormatKey))
            {
                // With the URL format, the link itself is read from the plain-text format, so such
                // a drop yields at most one entry, and that entry has no Name.
                var dataText = this._dataObject.GetData(DataFormats.Text)?.ToString();
                if (dataText != null && ValidateUrlProtocol(dataText))
                    urlDrop.Add(new UrlDropDetails { URL = dataText });
            }
            else
            {
                var htmlLinks = this.GetHtmlLinks();
                if (htmlLinks != null)
                    urlDrop.AddRange(htmlLinks.Where(x => ValidateUrlProtocol(x.URL)));
            }

            return urlDrop;
        }

        private List<UrlDropDetails> GetHtmlLinks()
        {
            var htmlLinks = new List<UrlDropDetails>();

            var htmlText = this._dataObject.GetData(DataFormats.Html)?.ToString();

            if (htmlText != null)
            {
                var htmlFragment = HtmlClipboardExtractor.ExtractHtmlFragmentFromClipboardData(htmlText);
                var html = new HtmlDocument();
                html.LoadHtml(htmlFragment);

                if (html.DocumentNode?.SelectNodes(HrefNode) != null)
                {
                    foreach (var node in html.DocumentNode.SelectNodes(HrefNode))
                    {
                        var att = node.Attributes[HrefAttribute];

                        // Anchors whose href is empty or starts with file: or ftp: are skipped;
                        // the link text becomes the Name.
                        if (!String.IsNullOrEmpty(att.Value) && ValidateUrlProtocol(att.Value))
                            htmlLinks.Add(new UrlDropDetails { Name = node.InnerText, URL = att.Value });
                    }
                }
            }

            return htmlLinks;
        }

        public List<string> GetFilesDrop()
        {
            var filesDrop = new List<string>();

            if (this.IsFileDropPresent())
            {
                var filePaths = this._dataObject.GetData(DataFormats.FileDrop) as string[];
                filesDrop.AddRange(filePaths);
            }

            // A drop can carry both files and links, in which case both kinds of path end up in
            // the same list.
            if (this.IsUrlDropPresent())
            {
                foreach (var htmlLink in this.GetUrlDrop())
                {
                    // The link text names the shortcut when present; otherwise the URL itself is
                    // used.
                    var path = GetUrlFilePath(htmlLink.Name ?? htmlLink.URL);

                    this.FileAccessor.EnsureDirectoryExists(Path.GetDirectoryName(path));
                    // Writes the minimal Internet Shortcut format, a section header followed by
                    // the URL line.
                    this.FileAccessor.WriteAllText(path, $"[InternetShortcut]\r\nURL={htmlLink.URL}");
                    filesDrop.Add(path);
                }
            }

            return filesDrop;
        }

        private static string GetUrlFilePath(string dropUrlText)
        {
            var reInvalidChars = new Regex(@"[" + Regex.Escape(new string(Path.GetInvalidFileNameChars())) + @"]", RegexOptions.Compiled);
            // Invalid file-name characters become dashes, for example "Report: 2/3" becomes
            // "Report- 2-3". The random folder keeps two links with the same name from overwriting
            // each other.
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), reInvalidChars.Replace(dropUrlText, "-"));
            // The path is cut to 252 characters before ".url" is added, so the result is at most
            // 256 characters long.
            if (path.Length > MaxFileLength)
                path = path.Substring(0, MaxFileLength);
            path += ".url";
            return path;
        }

        public List<string> GetOutlookFileNames()
        {
            try
            {
                var source = this._dataObject.GetData("FileGroupDescriptorW") as string[];
                // Each name passes through GetUniqueFilename in order; if the data is not a string
                // array, an empty list is returned.
                return source?.ToList().Select(this.GetUniqueFilename).ToList() ?? new List<string>();
            }
            catch (Exception)
            {
                return new List<string>();
            }
        }

        public List<MemoryStream> GetOutlookFileContents()
        {
            try
            {
                return (this._dataObject.GetData("FileContents") as MemoryStream[])?.ToList() ?? new List<MemoryStream>();
            }
            catch (Exception)
            {
                return new List<MemoryStream>();
            }
        }

        private string GetUniqueFilename(string file)
        {
            if (this._duplicateFilenames.ContainsKey(file))
                this._duplicateFilenames[file]++;
            else
                this._duplicateFilenames.Add(file, 1);

            // For "a.txt" seen three times this returns "a.txt", then "a (1).txt", then "a
            // (2).txt".
            return this._duplicateFilenames[file] > 1
                ? $"{Path.GetFileNameWithoutExtension(file)} ({this._duplicateFilenames[file] - 1}){Path.GetExtension(file)}"
                : file;
        }

        private bool ValidateUrlProtocol(string url)
        {
            // The prefix check is case-sensitive, so only the lower-case file: and ftp: schemes
            // are rejected.
            return !url.StartsWith("file:") && !url.StartsWith("ftp:");
        }
    }
}
