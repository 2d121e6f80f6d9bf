/*
 * Hands out one Castle ProxyGenerator held in a static property, so every accessor instance, and
 * therefore every ServiceFactory, shares the same generator.
 */
using Castle.DynamicProxy;

namespace TalraLio.Services.Factory
{
    internal class ProxyGeneratorAccessor : IProxyGeneratorAccessor
    {
        private static ProxyGenerator ProxyGenerator { get; } = new ProxyGenerator();

        public ProxyGenerator Instance
        {
            get
            {
                return ProxyGenerator;
            }
        }
    }
}
