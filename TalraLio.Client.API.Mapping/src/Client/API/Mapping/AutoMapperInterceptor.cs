/*
 * Stands in for IMapper behind a proxy: each call on the proxy is replayed by reflection on
 * whichever mapper is current. As a result, UpdateMapper swaps the mapper for every holder of the
 * proxy at once.
 */
using System;
using System.Reflection;
using AutoMapper;

using Castle.DynamicProxy;

namespace TalraLio.Client.API.Mapping
{
    public class AutoMapperInterceptor : IInterceptor
    {
        private IMapper _mapper;

        public AutoMapperInterceptor(IMapper mapper)
        {
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        // Needed when dynamically adding mapping profiles.
        public void UpdateMapper(IMapper mapper)
        {
            _mapper = mapper;
        }

        public void Intercept(IInvocation invocation)
        {
            try
            {
                // Method is the IMapper interface method, so invoking it on _mapper runs that
                // mapper's implementation with the caller's arguments.
                invocation.ReturnValue = invocation.Method.Invoke(_mapper, invocation.Arguments);
            }
            catch (Exception ex)
            {
                // Wrapped AutoMapper exceptions in TargetInvocationException. Throw the inner exception.
                throw (ex as TargetInvocationException)?.InnerException ?? ex;
            }
        }
    }
}
