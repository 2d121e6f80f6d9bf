/*
 * Pairs an interceptor with its contract type; a null ServiceType means every contract.
 */
using System;
using Castle.DynamicProxy;

namespace TalraLio.Services.Factory
{
    internal class ServiceInterceptor
    {
        public IInterceptor Inteceptor { get; set; }

        public Type ServiceType { get; set; }
    }
}
