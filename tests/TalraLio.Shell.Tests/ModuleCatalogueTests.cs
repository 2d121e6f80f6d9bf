using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.Prism.Modularity;
using TalraLio.Client.Shell.Bootstrapping;
using Xunit;

namespace TalraLio.Shell.Tests
{
    public class ModuleCatalogueTests
    {
        /// <summary>The catalogue the bootstrapper builds, in load order: each module after every module it depends on.</summary>
        [Fact]
        public void Catalogue_orders_every_module_after_its_dependencies()
        {
            var ordered = ShellModules.AddTo(new ModuleCatalog()).GetModulesInLoadOrder().ToList();

            Assert.Equal(ShellModules.ModuleTypes.Count, ordered.Count);
            for (var i = 0; i < ordered.Count; i++)
            {
                foreach (var dependency in ordered[i].DependsOn)
                {
                    var at = ordered.FindIndex(m => m.ModuleName == dependency);
                    Assert.True(at >= 0 && at < i, ordered[i].ModuleName + " needs " + dependency + " loaded before it");
                }
            }
        }

        /// <summary>
        /// Every Prism module class in the TalraLio assemblies the program ships (its output folder, here the test's) is
        /// in the catalogue: a module project referenced but not listed in ShellModules fails here.
        /// </summary>
        [Fact]
        public void Catalogue_holds_every_module_the_program_ships()
        {
            var folder = Path.GetDirectoryName(typeof(ShellModules).Assembly.Location);
            var shipped = Directory.GetFiles(folder, "TalraLio.*.dll")
                .Select(Assembly.LoadFrom)
                .SelectMany(LoadableTypes)
                .Where(IsModuleClass)
                .ToList();

            Assert.NotEmpty(shipped);
            Assert.Empty(shipped.Except(ShellModules.ModuleTypes).Select(t => t.FullName));
        }

        /// <summary>WPF-based types (view models on WPF types) do not load under Mono; a module class is not one of them.</summary>
        private static bool IsModuleClass(Type type)
        {
            try
            {
                return type.IsClass && !type.IsAbstract && typeof(IModule).IsAssignableFrom(type);
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }

        private static Type[] LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }
    }
}
