// Small working replacement of CoreWCF, which is not served here: the builder UseServiceModel
// hands to its caller, and the options of one service.

using CoreWCF.Channels;

namespace CoreWCF.Configuration
{
    public interface IServiceBuilder
    {
        /// <summary>Adds a service type; the options name its base addresses.</summary>
        IServiceBuilder AddService<TService>(Action<ServiceOptions> options) where TService : class;

        /// <summary>
        /// Adds an endpoint of contract TContract to service TService at an address relative to
        /// each of the service's base addresses.
        /// </summary>
        IServiceBuilder AddServiceEndpoint<TService, TContract>(Binding binding, string address);
    }

    public class ServiceOptions
    {
        /// <summary>
        /// The service's base addresses; the server listens on each one's scheme, host and port.
        /// </summary>
        public ICollection<Uri> BaseAddresses { get; } = new List<Uri>();
    }
}
