using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace TalraLio.Devices.Detection
{
    /// <summary>
    /// Helper class to read and apply assembly binding redirects from a host application's app.config.
    /// This is necessary because DLL plugins don't automatically inherit their host application's configuration.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal static class AssemblyRedirectHelper
    {
        private static readonly object _lock = new object();
        private static bool _redirectsApplied;

        [ThreadStatic]
        private static bool _resolving;

        /// <summary>
        /// Applies assembly binding redirects from the specified config file path.
        /// </summary>
        /// <param name="configFilePath">Path to the app.config file to read redirects from.</param>
        internal static void ApplyBindingRedirects(string configFilePath)
        {
            // The lock makes the check of _redirectsApplied and the handler subscription one step,
            // so concurrent callers cannot attach the handler twice.
            lock (_lock)
            {
                if (_redirectsApplied)
                {
                    return;
                }

                if (!File.Exists(configFilePath))
                {
                    return;
                }

                try
                {
                    var redirects = ParseBindingRedirects(configFilePath);
                    if (redirects.Any())
                    {
                        // AssemblyResolve fires only after normal binding fails, so these rules
                        // apply just to dependencies the runtime could not find on its own.
                        AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
                        {
                            return ResolveAssembly(args, redirects);
                        };
                        // Set only after a handler is attached; a missing file, a parse failure or
                        // a file with no redirects leaves it false, so a later call can try again.
                        _redirectsApplied = true;
                    }
                }
                catch
                {
                    // Silently fail - don't break existing functionality if redirect loading fails
                }
            }
        }

        /// <summary>
        /// Parses binding redirects from the config file.
        /// </summary>
        private static List<BindingRedirect> ParseBindingRedirects(string configFilePath)
        {
            var redirects = new List<BindingRedirect>();

            var xmlDoc = new XmlDocument();
            xmlDoc.Load(configFilePath);

            var nsManager = new XmlNamespaceManager(xmlDoc.NameTable);
            // Redirect elements live in this XML namespace, so every XPath query must use the asm
            // prefix or it matches nothing.
            nsManager.AddNamespace("asm", "urn:schemas-microsoft-com:asm.v1");

            var dependentAssemblies = xmlDoc.SelectNodes("//asm:dependentAssembly", nsManager);
            if (dependentAssemblies == null)
            {
                return redirects;
            }

            foreach (XmlNode depAssembly in dependentAssemblies)
            {
                var identityNode = depAssembly.SelectSingleNode("asm:assemblyIdentity", nsManager);
                var redirectNode = depAssembly.SelectSingleNode("asm:bindingRedirect", nsManager);

                if (identityNode?.Attributes == null || redirectNode?.Attributes == null)
                {
                    continue;
                }

                string name = identityNode.Attributes["name"]?.Value;
                string publicKeyToken = identityNode.Attributes["publicKeyToken"]?.Value;
                string culture = identityNode.Attributes["culture"]?.Value;
                string newVersion = redirectNode.Attributes["newVersion"]?.Value;

                // Entries without a name or newVersion are skipped; oldVersion is never read, so
                // every requested version of a matching name is redirected.
                if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(newVersion))
                {
                    // Handle wildcard version "*" - means use any version
                    bool useWildcard = newVersion.Equals("*", StringComparison.Ordinal);

                    redirects.Add(new BindingRedirect
                    {
                        Name = name,
                        PublicKeyToken = publicKeyToken,
                        Culture = culture,
                        NewVersion = useWildcard ? null : new Version(newVersion),
                        UseWildcard = useWildcard
                    });
                }
            }

            return redirects;
        }

        /// <summary>
        /// Resolves an assembly using the parsed binding redirects.
        /// </summary>
        private static Assembly ResolveAssembly(ResolveEventArgs args, List<BindingRedirect> redirects)
        {
            var assemblyName = new AssemblyName(args.Name);
            // The first matching entry wins. An entry without a publicKeyToken matches any token,
            // and one with no culture or "neutral" matches any culture.
            var redirect = redirects.FirstOrDefault(r =>
                r.Name.Equals(assemblyName.Name, StringComparison.OrdinalIgnoreCase) &&
                (string.IsNullOrEmpty(r.PublicKeyToken) ||
                 r.PublicKeyToken.Equals(GetPublicKeyTokenString(assemblyName), StringComparison.OrdinalIgnoreCase)) &&
                (string.IsNullOrEmpty(r.Culture) || r.Culture.Equals("neutral", StringComparison.OrdinalIgnoreCase) ||
                 r.Culture.Equals(assemblyName.CultureName, StringComparison.OrdinalIgnoreCase)));

            if (redirect == null || _resolving)
            {
                return null;
            }

            try
            {
                _resolving = true;
                if (redirect.UseWildcard)
                {
                    // Wildcard version - load without specifying version, .NET will use whatever is available
                    return Assembly.Load(new AssemblyName(assemblyName.FullName) { Version = null });
                }

                // The load keeps the requested name, culture and token and swaps in only the
                // version from newVersion.
                return Assembly.Load(new AssemblyName(assemblyName.FullName) { Version = redirect.NewVersion });
            }
            catch
            {
                return null;
            }
            finally
            {
                _resolving = false;
            }
        }

        /// <summary>
        /// Gets the public key token as a lowercase hex string from an assembly name.
        /// </summary>
        private static string GetPublicKeyTokenString(AssemblyName assemblyName)
        {
            byte[] token = assemblyName.GetPublicKeyToken();
            if (token == null || token.Length == 0)
            {
                // An unsigned assembly yields an empty string, which matches only entries that
                // give no token.
                return string.Empty;
            }

            // Formats each byte as two lowercase hex digits, e.g. bytes 0xB7 0x7A give "b77a", the
            // form used in config files.
            return string.Join("", token.Select(b => b.ToString("x2")));
        }

        /// <summary>
        /// Represents a parsed assembly binding redirect.
        /// </summary>
        private class BindingRedirect
        {
            public string Name { get; set; }
            public string PublicKeyToken { get; set; }
            public string Culture { get; set; }
            public Version NewVersion { get; set; }
            public bool UseWildcard { get; set; }
        }
    }
}
