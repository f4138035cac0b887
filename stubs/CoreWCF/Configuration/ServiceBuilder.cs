// Small working replacement of CoreWCF, which is not served here: what the service builder
// records, and the endpoints it resolves from the base addresses.

using CoreWCF.Channels;
using CoreWCF.Dispatcher;

namespace CoreWCF.Configuration
{
    /// <summary>
    /// Keeps one entry per service type, to which repeated AddService calls apply their options,
    /// and refuses endpoints for a service not yet added; each endpoint keeps its contract
    /// dispatcher, binding and relative address, which ResolveAddresses joins to every base
    /// address.
    /// </summary>
    internal sealed class ServiceBuilder : IServiceBuilder
    {
        private readonly List<ServiceEntry> _Services = new List<ServiceEntry>();

        internal IReadOnlyList<ServiceEntry> Services
        {
            get { return _Services; }
        }

        public IServiceBuilder AddService<TService>(Action<ServiceOptions> options) where TService : class
        {
            var entry = FindService(typeof(TService));
            if (entry == null)
            {
                entry = new ServiceEntry(typeof(TService));
                _Services.Add(entry);
            }
            options?.Invoke(entry.Options);
            return this;
        }

        public IServiceBuilder AddServiceEndpoint<TService, TContract>(Binding binding, string address)
        {
            if (binding == null)
            {
                throw new ArgumentNullException(nameof(binding));
            }
            if (address == null)
            {
                throw new ArgumentNullException(nameof(address));
            }
            var entry = FindService(typeof(TService));
            if (entry == null)
            {
                throw new InvalidOperationException("Service " + typeof(TService).FullName + " was not added with AddService.");
            }
            // Only NetHttpBinding gets through this cast, and any other Binding throws
            // InvalidCastException in this stub, unlike CoreWCF, which also accepts its other
            // bindings.
            entry.Endpoints.Add(new EndpointEntry(entry, ContractDispatcher.Get(typeof(TContract)), (NetHttpBinding)binding, address));
            return this;
        }

        private ServiceEntry FindService(Type serviceType)
        {
            return _Services.FirstOrDefault(s => s.ServiceType == serviceType);
        }
    }

    internal sealed class ServiceEntry
    {
        internal ServiceEntry(Type serviceType)
        {
            ServiceType = serviceType;
        }

        internal Type ServiceType { get; }

        internal ServiceOptions Options { get; } = new ServiceOptions();

        internal List<EndpointEntry> Endpoints { get; } = new List<EndpointEntry>();
    }

    internal sealed class EndpointEntry
    {
        internal EndpointEntry(ServiceEntry service, ContractDispatcher contract, NetHttpBinding binding, string address)
        {
            Service = service;
            Contract = contract;
            Binding = binding;
            Address = address;
        }

        internal ServiceEntry Service { get; }

        internal ContractDispatcher Contract { get; }

        internal NetHttpBinding Binding { get; }

        internal string Address { get; }

        /// <summary>The absolute addresses of the endpoint: the address under each base address.</summary>
        internal IEnumerable<Uri> ResolveAddresses()
        {
            foreach (var baseAddress in Service.Options.BaseAddresses)
            {
                var text = baseAddress.AbsoluteUri;
                if (!text.EndsWith("/", StringComparison.Ordinal))
                {
                    text += "/";
                }
                yield return new Uri(new Uri(text), Address.TrimStart('/'));
            }
        }
    }
}
