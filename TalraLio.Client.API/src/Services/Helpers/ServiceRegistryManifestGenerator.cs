/*
 * Builds the Service manifest that names this client by its IClientApplication name and version
 * and lists the capabilities it demands. WCF demands are found by reflection: each
 * IServiceFactory<T> field in the assembly holding ApiContainer, with T in a TalraLio namespace,
 * names a service. Those names are matched against ServiceResolver's ServiceDetails to get
 * relative addresses, and every such demand is owned by the services broker. Six fixed REST
 * demands are appended after them. Each owner's version is looked up by URN in the embedded
 * clientdemands.json resource.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using TalraLio.Client.API.Serialization;
using TalraLio.Rest.Client.ServiceRegistry.Models;
using TalraLio.Services.Factory;

namespace TalraLio.Client.API.Services.Helpers
{
    [ExcludeFromCodeCoverage]
    internal class ServiceRegistryManifestGenerator : IServiceRegistryManifestGenerator
    {
        /// <summary>
        /// Each URN is both an Owner name and a key into the versions read from clientdemands.json;
        /// a key absent from that file makes the indexer throw KeyNotFoundException.
        /// </summary>
        private const string SecurityBrokerUrn = "urn:talralio:api:wf:servicesbroker";
        private const string FilesApiUrn = "urn:talralio:api:wf:file";
        private const string TasksApiUrn = "urn:talralio:api:wf:task";
        private const string OrgApiUrn = "urn:talralio:api:wf:org";
        private const string SyncApiUrn = "urn:talralio:api:wf:sync";
        private readonly IClientApplication _clientApplication;
        private readonly IJsonSerializer _jsonSerializer;

        public ServiceRegistryManifestGenerator(IClientApplication clientApplication, IJsonSerializer jsonSerializer)
        {
            _clientApplication = clientApplication;
            _jsonSerializer = jsonSerializer;
        }
        public Service GenerateServiceRegistryManifest()
        {
            // Service names must be found before their specifications, since only services
            // referenced by factory fields are kept.
            var requiredServices = GetUsedWcfServices();
            var wcfServiceSpecifications = GetWcfServiceSpecifications(requiredServices);
            var requiredVersions = GetRequiredServiceVersions();

            var demands = new List<Capability>();
            foreach (var specification in wcfServiceSpecifications)
            {
                // Every WCF specification gets the same broker Owner and version.
                demands.Add(new Capability
                {
                    Owner = new Service { Name = SecurityBrokerUrn, Version = requiredVersions[SecurityBrokerUrn] },
                    Specification = specification
                });
            }

            AddRestSpecifications(demands, requiredVersions);
            var serviceRegistryManifest = new Service
            {
                Name = _clientApplication.Name,
                Version = _clientApplication.Version,
                Demands = demands
            };
            return serviceRegistryManifest;
        }

        private void AddRestSpecifications(List<Capability> demands, Dictionary<string, string> serviceVersions)
        {
            // The tasks URN owns both v1/tasks and v1/config, and the org URN owns both v1/users
            // and v1/environment.
            demands.AddRange(new List<Capability>
            {
                new Capability
                {
                    Owner = new Service {Name = FilesApiUrn, Version = serviceVersions[FilesApiUrn] },
                    Specification = "v1/files"
                },
                new Capability
                {
                    Owner = new Service {Name = TasksApiUrn, Version = serviceVersions[TasksApiUrn] },
                    Specification = "v1/tasks"
                },
                new Capability
                {
                    Owner = new Service {Name = OrgApiUrn, Version = serviceVersions[OrgApiUrn] },
                    Specification = "v1/users"
                },
                new Capability
                {
                    Owner = new Service {Name = TasksApiUrn, Version = serviceVersions[TasksApiUrn] },
                    Specification = "v1/config"
                },
                new Capability
                {
                    Owner = new Service {Name = OrgApiUrn, Version = serviceVersions[OrgApiUrn] },
                    Specification = "v1/environment"
                },
                new Capability
                {
                    Owner = new Service {Name = SyncApiUrn, Version = serviceVersions[SyncApiUrn] },
                    Specification = "v1/sync"
                }
            });
        }

        private static List<string> GetWcfServiceSpecifications(List<string> requiredServices)
        {
            var wcfServiceSpecifications = new List<string>();
            // ServiceDetails is read by reflection, whether public or not; if the property were
            // absent, GetValue would be called on null and throw, and a value of any other type
            // becomes null through as and fails in the Where below.
            var getServiceDetails = ServiceResolver.Instance.GetType().GetProperty("ServiceDetails", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
            var serviceDetails = getServiceDetails.GetValue(ServiceResolver.Instance) as Dictionary<Type, ServiceDetails>;
            // Matches on the simple type name only and skips entries without a relative address.
            var usedServices = serviceDetails.Where(x => x.Value.RelativeAddress != null && requiredServices.Contains(x.Value.ServiceType.Name)).Select(x => x.Value);
            foreach (var serviceDetail in usedServices)
            {
                // OriginalString returns the address text exactly as it was given, without
                // normalisation.
                var specificationString = serviceDetail.RelativeAddress.OriginalString;

                // Drops only the first path segment, e.g. "TalraLio/Tasks/Task.svc" becomes
                // "Tasks/Task.svc". Other addresses are kept as they are.
                if (specificationString.StartsWith("TalraLio"))
                {
                    var breakdown = specificationString.Split('/');
                    specificationString = string.Join("/", breakdown.Skip(1).ToArray());
                }
                wcfServiceSpecifications.Add(specificationString);
            }

            return wcfServiceSpecifications;
        }

        private static List<string> GetUsedWcfServices()
        {
            var requiredServices = new List<string>();
            // Scans every type in the assembly containing ApiContainer; GetTypes throws
            // ReflectionTypeLoadException if any type there cannot be loaded.
            var foundTypes = typeof(ApiContainer).Assembly.GetTypes();
            foreach (var type in foundTypes)
            {
                // Only instance fields, public or not, whose type is a constructed
                // IServiceFactory<T> count; static fields and properties are not inspected.
                var serviceInterfaces = type.GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).Where(x => x.FieldType.IsGenericType && x.FieldType.GetGenericTypeDefinition() == typeof(TalraLio.Services.Factory.Interfaces.IServiceFactory<>));
                foreach (var serviceInterface in serviceInterfaces.Where(x => x.FieldType.GenericTypeArguments[0].Namespace.StartsWith("TalraLio")))
                {
                    var serviceTypeName = serviceInterface.FieldType.GenericTypeArguments[0].Name;
                    // A service injected into several classes is listed once, in the order it is
                    // first met.
                    if (!requiredServices.Contains(serviceTypeName))
                    {
                        requiredServices.Add(serviceTypeName);
                    }
                }
            }

            return requiredServices;
        }

        private Dictionary<string, string> GetRequiredServiceVersions()
        {
            var thisAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            // Single throws unless exactly one embedded resource name ends with
            // clientdemands.json.
            var filePath = thisAssembly.GetManifestResourceNames().Single(x => x.EndsWith("clientdemands.json"));
            Dictionary<string, string> requiredServiceVersions;
            using (Stream stream = thisAssembly.GetManifestResourceStream(filePath))
            using(StreamReader reader = new StreamReader(stream))
            {
                // The file must be a flat JSON object that maps each URN to a version string.
                requiredServiceVersions = _jsonSerializer.Deserialize<Dictionary<string, string>>(reader.ReadToEnd());
            }

            return requiredServiceVersions;
        }
    }
}
