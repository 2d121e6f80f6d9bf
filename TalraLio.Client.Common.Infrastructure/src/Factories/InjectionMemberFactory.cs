/*
 * Creates a Unity injection that sets DataContext to an instance of the given type resolved from
 * the container.
 */
using Unity.Injection;
using System;

namespace TalraLio.Client.Common.Infrastructure.Factories
{
    public class InjectionMemberFactory : IInjectionMemberFactory
    {
        public InjectionMember CreateForDataContext(Type viewModelType)
        {
            return new InjectionProperty("DataContext", new ResolvedParameter(viewModelType));
        }
    }
}
