using TalraLio.Api.Sync.Contracts.Sync;
using TalraLio.Client.API.Common.Constants;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace TalraLio.Client.API
{
    /// <summary>
    /// Client Application
    /// </summary>
    public class ClientApplication : IClientApplication
    {
        /// <summary>
        /// Application modules
        /// </summary>
        private readonly List<IClientModule> _modules;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ClientApplication"/> class.
        /// </summary>
        /// <param name="application">The application.</param>
        public ClientApplication(TalraLioApplication application)
        {
            // Application is fixed at construction, and Name, FullName and SemanticVersion are all
            // derived from it on every read.
            Application = application;
            _modules = new List<IClientModule>();
        }

        /// <summary>
        /// Gets the application.
        /// </summary>
        /// <value>
        /// The application.
        /// </value>
        public TalraLioApplication Application { get; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            // The "G" format gives the enum member name, or the number if the value has no defined
            // name.
            get { return Application.ToString("G"); }
        }

        /// <summary>
        /// Gets the full name.
        /// </summary>
        /// <value>
        /// The full name.
        /// </value>
        public string FullName
        {
            // The version comes first, in the form "<build number> - <name>".
            get { return GetVersionString() + " - " + Name; }
        }

        /// <summary>
        /// Gets the client API version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public string Version
        {
            // This version comes from this assembly's build-number attribute, not from
            // Application. SemanticVersion uses the file version instead.
            get { return GetVersionString(); }
        }

        /// <summary>
        /// Gets the application semantic version.
        /// </summary>
        /// <value>
        /// The semantic version.
        /// </value>
        public ClientVersion SemanticVersion
        {
            get { return GetSemanticVersion(Application); }
        }

        /// <summary>
        /// Adds the specified module.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <exception cref="ArgumentNullException">module</exception>
        /// <exception cref="ApiException">The module has already been added.</exception>
        public void AddModule(IClientModule module)
        {
            if (module == null)
            {
                throw new ArgumentNullException("module");
            }

            // Duplicates are found by Module value, not by reference. A second instance for the
            // same module throws.
            if (_modules.Any(m => m.Module == module.Module))
            {
                throw new ApiException(string.Format("The module {0:G} has already been added", module.Module));
            }

            _modules.Add(module);
        }

        /// <summary>
        /// Gets the modules.
        /// </summary>
        /// <value>
        /// The modules.
        /// </value>
        public IReadOnlyCollection<IClientModule> Modules
        {
            get
            {
                // The read-only wrapper is over the live list. Later AddModule calls show through
                // it, but callers cannot add or remove modules.
                return _modules.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets the version string.
        /// </summary>
        /// <returns></returns>
        private static string GetVersionString()
        {
            // Returned unchanged when the assembly has no build-number attribute.
            string retString = "0.0.0.0";

            // GetExecutingAssembly is always this client API assembly, never the host application.
            // Inherited attributes are not searched.
            object[] attr = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(TalraLio.NetCommon.AssemblyBuildNumberTypeAttribute), false);
            if (attr.Length > 0)
            {
                // If several attributes are present, only the first is used.
                retString = ((TalraLio.NetCommon.AssemblyBuildNumberTypeAttribute)attr[0]).BuildNumber;
            }

            return retString;
        }

        /// <summary>
        /// Gets the semantic version.
        /// </summary>
        /// <returns></returns>
        private static ClientVersion GetSemanticVersion(TalraLioApplication application)
        {
            var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            var versionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
            // The file revision part is left out. application.ToString() uses the default format,
            // which gives the same text as Name.
            return new ClientVersion(versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart, application.ToString());
        }
    }
}
