// Stand-in for System.AddIn.Pipeline and System.AddIn.AddInAttribute (.NET Framework; absent from Mono):
// the segment attributes the attachment pipeline carries, and ContractBase/ContractHandle, which keep a
// contract alive while lifetime tokens are held on it.
using System.AddIn.Contract;
using System.Collections.Generic;

namespace System.AddIn
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class AddInAttribute : Attribute
    {
        public AddInAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public string Description { get; set; }

        public string Publisher { get; set; }

        public string Version { get; set; }
    }
}

namespace System.AddIn.Pipeline
{
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = false)]
    public sealed class AddInContractAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false)]
    public sealed class AddInBaseAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class AddInAdapterAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class HostAdapterAttribute : Attribute
    {
    }

    /// <summary>
    /// Base of the objects that cross the add-in boundary: it answers contract queries for the contract types
    /// it implements and counts the lifetime tokens its holders take.
    /// </summary>
    public class ContractBase : MarshalByRefObject, IContract
    {
        private readonly List<int> _lifetimeTokens = new List<int>();
        private readonly Random _random = new Random();

        public virtual IContract QueryContract(string contractIdentifier)
        {
            if (contractIdentifier == null)
            {
                throw new ArgumentNullException(nameof(contractIdentifier));
            }

            foreach (var contract in GetType().GetInterfaces())
            {
                if (typeof(IContract).IsAssignableFrom(contract) &&
                    (contract.AssemblyQualifiedName == contractIdentifier || contract.FullName == contractIdentifier))
                {
                    return this;
                }
            }

            return null;
        }

        public virtual int GetRemoteHashCode()
        {
            return GetHashCode();
        }

        public virtual bool RemoteEquals(IContract contract)
        {
            return Equals(contract);
        }

        public virtual string RemoteToString()
        {
            return ToString();
        }

        public int AcquireLifetimeToken()
        {
            lock (_lifetimeTokens)
            {
                int token;
                do
                {
                    token = _random.Next();
                }
                while (_lifetimeTokens.Contains(token));

                _lifetimeTokens.Add(token);
                return token;
            }
        }

        public void RevokeLifetimeToken(int token)
        {
            lock (_lifetimeTokens)
            {
                if (!_lifetimeTokens.Remove(token))
                {
                    throw new InvalidOperationException("The lifetime token was not acquired on this contract.");
                }

                if (_lifetimeTokens.Count == 0)
                {
                    OnFinalRevoke();
                }
            }
        }

        /// <summary>Called when the last lifetime token is revoked.</summary>
        protected virtual void OnFinalRevoke()
        {
        }
    }

    /// <summary>
    /// Holds a lifetime token on a contract for as long as the handle lives.
    /// </summary>
    public class ContractHandle : IDisposable
    {
        private int? _token;

        public ContractHandle(IContract contract)
        {
            Contract = contract ?? throw new ArgumentNullException(nameof(contract));
            _token = contract.AcquireLifetimeToken();
        }

        public IContract Contract { get; }

        public void Dispose()
        {
            if (_token.HasValue)
            {
                Contract.RevokeLifetimeToken(_token.Value);
                _token = null;
            }
        }
    }
}
