/*
 * Keeps one process-wide mapper, exposed as Instance. The static constructor builds a
 * configuration from AutoMapperProfile, validates it and hands the mapper to an interceptor behind
 * a proxy. AddMapperProfile appends a profile whose name, ignoring case, is not yet present. It
 * then rebuilds and revalidates the whole configuration and swaps the new mapper in, so Instance
 * never changes.
 */
using System.Linq;
using AutoMapper;
using AutoMapper.Configuration;
using TalraLio.Client.API.Mapper;

using Castle.DynamicProxy;

namespace TalraLio.Client.API.Mapping
{
    public static class TypeMapper
    {
        private static readonly MapperConfigurationExpression MapperConfigExpression;
        private static readonly AutoMapperInterceptor MapperInterceptor;

        public static IMapper Instance { get; }

        static TypeMapper()
        {
            MapperConfigExpression = new MapperConfigurationExpression();

            // Default profile for this project.
            MapperConfigExpression.AddProfile(new AutoMapperProfile());

            var mapperConfiguration = new AutoMapper.MapperConfiguration(MapperConfigExpression);
            // A failure here comes from a static constructor and leaves TypeMapper unusable for
            // the process.
            mapperConfiguration.AssertConfigurationIsValid();

            var proxyGenerator = new ProxyGenerator();

            MapperInterceptor = new AutoMapperInterceptor(mapperConfiguration.CreateMapper());
            // The proxy has no target, so every call reaches MapperInterceptor.
            Instance = proxyGenerator.CreateInterfaceProxyWithoutTarget<IMapper>(MapperInterceptor);
        }

        public static void AddMapperProfile(Profile profile)
        {
            if (!MapperConfigExpression.Profiles.Any(x =>
                    x.ProfileName.Equals(profile.ProfileName, System.StringComparison.OrdinalIgnoreCase)))
            {
                MapperConfigExpression.AddProfile(profile);
                var mapperConfiguration = new AutoMapper.MapperConfiguration(MapperConfigExpression);
                mapperConfiguration.AssertConfigurationIsValid();
                MapperInterceptor.UpdateMapper(mapperConfiguration.CreateMapper());
            }
        }
    }
}
