using System;
using Unity.Injection;

namespace TalraLio.Client.Common.Infrastructure.Factories
{
    /// <summary>
    /// Makes the Unity injection member that gives a view its view model as DataContext.
    /// </summary>
    public interface IInjectionMemberFactory
    {
        InjectionMember CreateForDataContext(Type viewModelType);
    }
}
