using TalraLio.Client.API.Common.Constants;
using TalraLio.Client.Services.Common.CustomBindings;
using TalraLio.Client.Services.Common.Interfaces;

namespace TalraLio.Client.Services.Common
{
    /// <summary>
    /// Addresses on this machine only (localhost), in the scheme of the services' binding: each
    /// client application has its own port, so several of them can host their services side by
    /// side; each contract sits under its name without the interface's leading I (ITaskService:
    /// TaskService).
    /// </summary>
    public class UriProvider : IUriProvider
    {
        public const int BasePort = 47300;

        private readonly string _scheme;

        public UriProvider(IBindingFactory bindingFactory)
        {
            _scheme = bindingFactory.CreateSecureBinding().Scheme;
        }

        public string GetBaseAddress(TalraLioApplication application)
        {
            return $"{_scheme}://localhost:{BasePort + (int)application}/TalraLio/{application}/";
        }

        public string CreateRelativeAddress<T>() where T : class
        {
            var name = typeof(T).Name;
            return typeof(T).IsInterface && name.Length > 1 && name[0] == 'I' && char.IsUpper(name[1])
                ? name.Substring(1)
                : name;
        }
    }
}
