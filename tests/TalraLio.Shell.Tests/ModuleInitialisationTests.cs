using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.UnityExtensions;
using Mono.Cecil;
using Mono.Cecil.Cil;
using TalraLio.Client.Common.UI.DatePicker;
using TalraLio.Client.Shell.Bootstrapping;
using TalraLio.Client.Shell.Initialisation;
using Xunit;

namespace TalraLio.Shell.Tests
{
    /// <summary>
    /// What the start (the bootstrapper, UnityRegistrationManager and the date picker it initialises) and then each module
    /// of ShellModules, in load order, resolve at once (a module's constructor, Resolve calls, the views given to the
    /// shell's regions, which exist by then, and what each of those is built from) is registered by the start or by a
    /// module initialised before, not only by a later one. Read from the compiled code (Mono.Cecil): the registering
    /// methods name WPF types, which do not load here.
    /// </summary>
    public class ModuleInitialisationTests
    {
        private static readonly string[] ShellRegions = { "MenuRegion", "ToolBarRegion", "NavigationBarRegion", "ContentRegion" };
        private readonly Dictionary<string, ModuleDefinition> _assemblies = new Dictionary<string, ModuleDefinition>();
        private readonly DefaultAssemblyResolver _resolver = new DefaultAssemblyResolver();

        [Fact]
        public void No_module_needs_at_its_initialisation_what_only_a_later_module_registers()
        {
            _resolver.AddSearchDirectory(Path.GetDirectoryName(typeof(ShellModules).Assembly.Location));
            var steps = new List<Step> { Read("the start", typeof(UnityBootstrapper), typeof(TalraLioBootstrapper), typeof(UnityRegistrationManager), typeof(DatePicker)) };
            foreach (var module in ShellModules.AddTo(new ModuleCatalog()).GetModulesInLoadOrder())
            {
                var step = Read(module.ModuleName, Type.GetType(module.ModuleType, true));
                step.Needs.AddRange(ConstructorParameters(Definition(Type.GetType(module.ModuleType, true))));
                steps.Add(step);
            }

            var faults = new List<string>();
            for (var i = 0; i < steps.Count; i++)
            {
                var known = steps.Take(i + 1).SelectMany(s => s.Registered).ToLookup(r => r.Key, r => r.Value);
                var via = steps[i].Needs.GroupBy(t => t.FullName).ToDictionary(g => g.Key, g => "Initialize");
                var queue = new Queue<TypeReference>(steps[i].Needs);
                while (queue.Count > 0)
                {
                    var type = queue.Dequeue();
                    var definition = Resolve(type);
                    if (definition == null || definition.IsValueType || type is ArrayType)
                    {
                        continue;
                    }

                    // Not registered by now: an interface or abstract class, or a framework class, Lazy, Func or collection
                    // (Unity builds or defers those on its own, its own classes are followed below into their constructors).
                    if (!known.Contains(type.FullName) && (type.IsGenericInstance || definition.Namespace.StartsWith("System") || definition.IsInterface || definition.IsAbstract))
                    {
                        var later = steps.Skip(i + 1).FirstOrDefault(s => s.Registered.Any(r => r.Key == type.FullName));
                        if (later != null)
                        {
                            faults.Add(steps[i].Name + " needs " + type.FullName + " (for " + via[type.FullName] + "), which only " + later.Name + " registers");
                        }

                        continue;
                    }

                    foreach (var next in known[type.FullName].SelectMany(t => t).Concat(ConstructorParameters(definition)).Where(t => !via.ContainsKey(t.FullName)))
                    {
                        via[next.FullName] = type.FullName;
                        queue.Enqueue(next);
                    }
                }
            }

            Assert.True(faults.Count == 0, string.Join(Environment.NewLine, faults));
        }

        /// <summary>
        /// The registrations (each registered type with what it is built from: the type it maps to, a view's view model)
        /// and what is resolved at once: the Resolve calls and the views given to the shell's regions.
        /// </summary>
        private Step Read(string name, params Type[] types)
        {
            var step = new Step { Name = name };
            foreach (var method in types.Select(Definition).SelectMany(t => t.NestedTypes.Prepend(t)).SelectMany(t => t.Methods).Where(m => m.HasBody))
            {
                var tokens = new List<TypeReference>();
                string region = null;
                foreach (var instruction in method.Body.Instructions)
                {
                    if (instruction.OpCode == OpCodes.Ldtoken && instruction.Operand is TypeReference token)
                    {
                        tokens.Add(token);
                    }
                    else if (instruction.OpCode == OpCodes.Ldsfld && instruction.Operand is FieldReference field && field.DeclaringType.FullName == "TalraLio.Client.Infrastructure.RegionNames")
                    {
                        region = field.Name;
                    }
                    else if (instruction.Operand is MethodReference called && (instruction.OpCode == OpCodes.Call || instruction.OpCode == OpCodes.Callvirt))
                    {
                        var named = (called as GenericInstanceMethod)?.GenericArguments.Concat(tokens).ToList() ?? tokens.ToList();
                        if (called.Name == "RegisterViewWithRegion")
                        {
                            step.Needs.AddRange(ShellRegions.Contains(region) ? tokens : new List<TypeReference>());
                        }
                        else if (called.Name.StartsWith("Register") && named.Count > 0)
                        {
                            // RegisterView<TInterface, TView, TViewModel>: regions resolve the view by its own type too.
                            for (var k = 0; k <= (called.Name == "RegisterView" ? 1 : 0); k++)
                            {
                                step.Registered.Add(new KeyValuePair<string, List<TypeReference>>(named[k].FullName, named.Skip(k + 1).ToList()));
                            }
                        }
                        else if (called.Name == "Resolve" && named.Count > 0)
                        {
                            step.Needs.Add(named[0]);
                        }
                        else
                        {
                            continue;
                        }

                        tokens.Clear();
                        region = null;
                    }
                }
            }

            return step;
        }

        /// <summary>The parameters of the constructor Unity takes: the public one with the most parameters.</summary>
        private static IEnumerable<TypeReference> ConstructorParameters(TypeDefinition type) =>
            type.Methods.Where(m => m.IsConstructor && m.IsPublic && !m.IsStatic).OrderByDescending(m => m.Parameters.Count)
                .Take(1).SelectMany(m => m.Parameters).Select(p => p.ParameterType).Where(t => !t.IsGenericParameter);

        private TypeDefinition Definition(Type type)
        {
            var path = type.Assembly.Location;
            if (!_assemblies.TryGetValue(path, out var assembly))
            {
                _assemblies[path] = assembly = ModuleDefinition.ReadModule(path, new ReaderParameters { AssemblyResolver = _resolver });
            }

            return assembly.GetType(type.FullName);
        }

        /// <summary>Null for a type whose assembly does not load here (WPF's).</summary>
        private static TypeDefinition Resolve(TypeReference type)
        {
            try
            {
                return type.Resolve();
            }
            catch (AssemblyResolutionException)
            {
                return null;
            }
        }

        private sealed class Step
        {
            public string Name { get; set; }

            public List<KeyValuePair<string, List<TypeReference>>> Registered { get; } = new List<KeyValuePair<string, List<TypeReference>>>();

            public List<TypeReference> Needs { get; } = new List<TypeReference>();
        }
    }
}
