// Stand-in for Prism 5 Microsoft.Practices.Prism.Modularity (IModule, ModuleAttribute, ModuleDependencyAttribute,
// ModuleInfo, IModuleCatalog, ModuleCatalog, DirectoryModuleCatalog, IModuleManager, ModuleManager): written from the
// calls in TalraLio's parts; modules are created through the service locator and initialised in dependency order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CommonServiceLocator;
using Microsoft.Practices.Prism.Logging;

namespace Microsoft.Practices.Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ModuleAttribute : Attribute
    {
        public string ModuleName { get; set; }
        public bool OnDemand { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ModuleDependencyAttribute : Attribute
    {
        public ModuleDependencyAttribute(string moduleName) { ModuleName = moduleName; }
        public string ModuleName { get; private set; }
    }

    public enum InitializationMode { WhenAvailable, OnDemand }

    /// <summary>
    /// Only two states exist in this stub; Prism 5 also moves modules through LoadingTypes,
    /// ReadyForInitialization and Initializing.
    /// </summary>
    public enum ModuleState { NotStarted, Initialized }

    public class ModuleInfo
    {
        public ModuleInfo() { DependsOn = new List<string>(); }

        public ModuleInfo(string name, string type, params string[] dependsOn)
        {
            ModuleName = name;
            ModuleType = type;
            DependsOn = new List<string>(dependsOn ?? new string[0]);
        }

        public string ModuleName { get; set; }
        /// <summary>Assembly-qualified name of the module class.</summary>
        public string ModuleType { get; set; }
        public List<string> DependsOn { get; set; }
        public InitializationMode InitializationMode { get; set; }
        public ModuleState State { get; set; }
        internal Type Type;

        internal static ModuleInfo FromType(Type moduleType, IEnumerable<string> extraDependencies)
        {
            var attribute = moduleType.GetCustomAttributes(typeof(ModuleAttribute), false).OfType<ModuleAttribute>().FirstOrDefault();
            var dependencies = moduleType.GetCustomAttributes(typeof(ModuleDependencyAttribute), false)
                .OfType<ModuleDependencyAttribute>().Select(d => d.ModuleName).Concat(extraDependencies ?? new string[0]);
            return new ModuleInfo(attribute?.ModuleName ?? moduleType.Name, moduleType.AssemblyQualifiedName, dependencies.Distinct().ToArray())
            {
                InitializationMode = attribute != null && attribute.OnDemand ? InitializationMode.OnDemand : InitializationMode.WhenAvailable,
                Type = moduleType,
            };
        }
    }

    public class ModuleCatalogException : Exception
    {
        public ModuleCatalogException(string message) : base(message) { }
    }

    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }
        void AddModule(ModuleInfo moduleInfo);
        void Initialize();
        /// <summary>The modules in an order where each comes after the modules it depends on.</summary>
        IEnumerable<ModuleInfo> GetModulesInLoadOrder();
    }

    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> _modules = new List<ModuleInfo>();
        private bool _loaded;

        public IEnumerable<ModuleInfo> Modules => _modules;

        public virtual void AddModule(ModuleInfo moduleInfo)
        {
            if (moduleInfo == null) throw new ArgumentNullException(nameof(moduleInfo));
            // A duplicate name is refused the moment it is added; Prism 5's ModuleCatalog accepts
            // the add and throws DuplicateModuleException when the catalogue is validated.
            if (_modules.Any(m => m.ModuleName == moduleInfo.ModuleName))
                throw new ModuleCatalogException("A module named " + moduleInfo.ModuleName + " is already in the catalogue.");
            _modules.Add(moduleInfo);
        }

        public ModuleCatalog AddModule(Type moduleType, params string[] dependsOn)
        {
            AddModule(ModuleInfo.FromType(moduleType, dependsOn));
            return this;
        }

        public virtual void Initialize()
        {
            if (!_loaded)
            {
                InnerLoad();
                _loaded = true;
            }
            GetModulesInLoadOrder();
        }

        /// <summary>Fills the catalogue from its source; a plain catalogue holds only what was added.</summary>
        protected virtual void InnerLoad() { }

        public IEnumerable<ModuleInfo> GetModulesInLoadOrder()
        {
            var byName = _modules.ToDictionary(m => m.ModuleName);
            var ordered = new List<ModuleInfo>();
            var state = new Dictionary<string, bool>(); // false = visiting, true = done

            void Visit(ModuleInfo module)
            {
                if (state.TryGetValue(module.ModuleName, out var done))
                {
                    // A cycle throws a plain ModuleCatalogException here, where Prism 5 throws
                    // CyclicDependencyFoundException.
                    if (!done) throw new ModuleCatalogException("Cyclic module dependency at " + module.ModuleName + ".");
                    return;
                }
                state[module.ModuleName] = false;
                foreach (var dependency in module.DependsOn)
                {
                    if (!byName.TryGetValue(dependency, out var depended))
                        throw new ModuleCatalogException("Module " + module.ModuleName + " depends on " + dependency + ", which is not in the catalogue.");
                    Visit(depended);
                }
                state[module.ModuleName] = true;
                ordered.Add(module);
            }

            foreach (var module in _modules) Visit(module);
            return ordered;
        }
    }

    /// <summary>A catalogue of the IModule classes found in the assemblies of a directory.</summary>
    public class DirectoryModuleCatalog : ModuleCatalog
    {
        public string ModulePath { get; set; }

        protected override void InnerLoad()
        {
            if (string.IsNullOrEmpty(ModulePath)) throw new InvalidOperationException("ModulePath is not set.");
            if (!Directory.Exists(ModulePath)) throw new DirectoryNotFoundException("Module directory not found: " + ModulePath);

            // Assemblies are loaded into the current AppDomain to look for modules; Prism 5's
            // DirectoryModuleCatalog inspects them in a separate, temporary AppDomain.
            var loaded = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                .ToDictionary(a => a.GetName().Name, StringComparer.OrdinalIgnoreCase);
            foreach (var file in Directory.GetFiles(ModulePath, "*.dll"))
            {
                Assembly assembly;
                try
                {
                    var name = AssemblyName.GetAssemblyName(file);
                    assembly = loaded.TryGetValue(name.Name, out var known) ? known : Assembly.LoadFrom(file);
                }
                catch (BadImageFormatException)
                {
                    continue; // not a managed assembly
                }

                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }

                foreach (var type in types.Where(t => typeof(IModule).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract))
                    AddModule(ModuleInfo.FromType(type, null));
            }
        }
    }

    public interface IModuleManager
    {
        void Run();
        void LoadModule(string moduleName);
    }

    /// <summary>
    /// Derives straight from Exception in this stub; Prism 5's ModuleInitializeException derives
    /// from ModularityException, so a catch of that type misses it here.
    /// </summary>
    public class ModuleInitializeException : Exception
    {
        public ModuleInitializeException(string message, Exception inner) : base(message, inner) { }
    }

    public class ModuleManager : IModuleManager
    {
        private readonly IServiceLocator _serviceLocator;
        private readonly IModuleCatalog _catalog;
        private readonly ILoggerFacade _logger;

        /// <summary>
        /// Takes a service locator and creates modules itself, where Prism 5's ModuleManager takes
        /// an IModuleInitializer; a null logger falls back to TraceLogger here, while Prism 5
        /// throws ArgumentNullException.
        /// </summary>
        public ModuleManager(IServiceLocator serviceLocator, IModuleCatalog moduleCatalog, ILoggerFacade loggerFacade)
        {
            _serviceLocator = serviceLocator ?? throw new ArgumentNullException(nameof(serviceLocator));
            _catalog = moduleCatalog ?? throw new ArgumentNullException(nameof(moduleCatalog));
            _logger = loggerFacade ?? new TraceLogger();
        }

        public void Run()
        {
            _catalog.Initialize();
            foreach (var module in _catalog.GetModulesInLoadOrder().Where(m => m.InitializationMode == InitializationMode.WhenAvailable))
                Load(module);
        }

        public void LoadModule(string moduleName)
        {
            var ordered = _catalog.GetModulesInLoadOrder().ToList();
            // An unknown name throws ModuleCatalogException here; Prism 5 throws
            // ModuleNotFoundException.
            var wanted = ordered.FirstOrDefault(m => m.ModuleName == moduleName)
                ?? throw new ModuleCatalogException("Module " + moduleName + " is not in the catalogue.");
            var needed = new HashSet<string>();
            void Collect(ModuleInfo m)
            {
                if (!needed.Add(m.ModuleName)) return;
                foreach (var d in m.DependsOn) Collect(ordered.First(x => x.ModuleName == d));
            }
            Collect(wanted);
            foreach (var module in ordered.Where(m => needed.Contains(m.ModuleName))) Load(module);
        }

        private void Load(ModuleInfo module)
        {
            if (module.State == ModuleState.Initialized) return;
            try
            {
                var type = module.Type ?? Type.GetType(module.ModuleType, true);
                var instance = (IModule)_serviceLocator.GetInstance(type);
                instance.Initialize();
                module.State = ModuleState.Initialized;
                _logger.Log("Module " + module.ModuleName + " initialised.", Category.Debug, Priority.Low);
            }
            catch (Exception e)
            {
                _logger.Log("Module " + module.ModuleName + " failed to initialise: " + e, Category.Exception, Priority.High);
                throw new ModuleInitializeException("Module " + module.ModuleName + " failed to initialise.", e);
            }
        }
    }
}
