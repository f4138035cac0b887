// Small working replacement of CoreWCF, which is not served here: registration of the service
// model and of its metadata behaviour in the ASP.NET Core service collection.

using CoreWCF.Description;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace CoreWCF.Configuration
{
    public static class ServiceModelServiceCollectionExtensions
    {
        /// <summary>Registers the service builder that UseServiceModel configures and runs.</summary>
        public static IServiceCollection AddServiceModelServices(this IServiceCollection services)
        {
            if (services == null)
            {
                throw new ArgumentNullException(nameof(services));
            }
            services.TryAddSingleton<ServiceBuilder>();
            return services;
        }

        /// <summary>Registers the ServiceMetadataBehavior singleton.</summary>
        public static IServiceCollection AddServiceModelMetadata(this IServiceCollection services)
        {
            if (services == null)
            {
                throw new ArgumentNullException(nameof(services));
            }
            services.TryAddSingleton<ServiceMetadataBehavior>();
            return services;
        }
    }
}
