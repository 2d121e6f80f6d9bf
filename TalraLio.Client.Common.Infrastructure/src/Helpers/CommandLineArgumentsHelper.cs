/*
 * Reads the process command line through an environment wrapper and treats the arguments as
 * key/value pairs to find the value for a key.
 */
using System;

using TalraLio.Client.API.Common.Wrappers;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class CommandLineArgumentsHelper : ICommandLineArgumentsHelper
    {
        private readonly IEnvironmentWrapper _environmentWrapper;

        public CommandLineArgumentsHelper(IEnvironmentWrapper environmentWrapper)
        {
            if (environmentWrapper == null)
            {
                throw new ArgumentNullException(nameof(environmentWrapper));
            }

            _environmentWrapper = environmentWrapper;
        }


        public string GetArgumentValue(string key)
        {
            
            var args = _environmentWrapper.GetCommandLineArguments();
            // Skips element 0 and steps by two, so only odd positions are compared as keys; with
            // args app -mode fast, key "-MODE" matches args[1] and returns "fast". The bound keeps
            // i + 1 in range, so a trailing key with no value is never matched, and a missing key
            // gives null.
            for (var i = 1; i < args.Length - 1; i += 2)
            {
                if (string.Compare(key, args[i], StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    return args[i + 1];
                }
            }

            return null;
        }
    }
}
