// Small working replacement of CoreWCF, which is not served here: the service behaviours the
// add-in registers. This replacement publishes no metadata (no WSDL); the settings are kept.

namespace CoreWCF.Description
{
    /// <summary>A behaviour applied to the services; registered in the service collection.</summary>
    public interface IServiceBehavior
    {
    }

    public class ServiceMetadataBehavior : IServiceBehavior
    {
        public bool HttpGetEnabled { get; set; }

        public bool HttpsGetEnabled { get; set; }
    }

    /// <summary>Metadata addresses follow the request's Host header.</summary>
    public class UseRequestHeadersForMetadataAddressBehavior : IServiceBehavior
    {
    }
}
