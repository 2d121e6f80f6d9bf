/*
 * Exposes one shared Castle DynamicProxy ProxyGenerator to internal callers.
 */
using Castle.DynamicProxy;

namespace TalraLio.Services.Factory
{
	internal interface IProxyGeneratorAccessor
	{
		ProxyGenerator Instance { get; }
	}
}
