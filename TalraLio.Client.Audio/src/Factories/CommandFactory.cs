/*
 * Creates the recorder command object by looking up a COM class from its CLSID, instantiating it
 * and wrapping the result in a BHCommandWrapper. Any failure along the way is logged through the
 * session's logger and rethrown as an AudioException that carries the original as its inner
 * exception.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using TalraLio.Client.API;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Audio.Wrappers;
using TalraLio.Interop2;

namespace TalraLio.Client.Audio.Factories
{
    [ExcludeFromCodeCoverage]
    internal class CommandFactory : IBHCommandFactory
    {
        private readonly ILoggerService _loggerService;

        public CommandFactory(ISession session)
        {
            _loggerService = session.GetService<ILoggerService>();
        }

        public IBHCommandWrapper Create()
        {
            try
            {
                Type command = Type.GetTypeFromCLSID(new Guid("{4F87B4EA-0009-4A11-9B4C-ABC7233ADBE3}"));
                // The cast to BHMapper throws if the created object is not of that type, and the
                // catch below reports that in the same way.
                return new BHCommandWrapper((BHMapper)Activator.CreateInstance(command));
            }
            catch (Exception e)
            {
                _loggerService.Error(e, "Failed to create command object");
                throw new AudioException("Failed to create command object", e);
            }
        }
    }
}
