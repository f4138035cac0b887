// Small working replacement of CoreWCF, which is not served here: UseServiceModel, which runs the
// caller's configuration, makes the server listen on the services' base addresses and accepts
// the clients' WebSocket sessions at the endpoints' paths.

using CoreWCF.Dispatcher;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace CoreWCF.Configuration
{
    public static class ServiceModelApplicationBuilderExtensions
    {
        public static IApplicationBuilder UseServiceModel(this IApplicationBuilder app, Action<IServiceBuilder> configureServices)
        {
            if (app == null)
            {
                throw new ArgumentNullException(nameof(app));
            }
            if (configureServices == null)
            {
                throw new ArgumentNullException(nameof(configureServices));
            }
            var builder = app.ApplicationServices.GetService<ServiceBuilder>();
            if (builder == null)
            {
                throw new InvalidOperationException("Call IServiceCollection.AddServiceModelServices() before UseServiceModel.");
            }
            configureServices(builder);

            // Each endpoint is served at the path of its resolved addresses, with or without a
            // trailing slash (the client asks for ".../<path>/").
            var routes = new Dictionary<string, EndpointEntry>(StringComparer.OrdinalIgnoreCase);
            var listenAddresses = new List<string>();
            foreach (var service in builder.Services)
            {
                foreach (var endpoint in service.Endpoints)
                {
                    foreach (var address in endpoint.ResolveAddresses())
                    {
                        routes[NormalizePath(Uri.UnescapeDataString(address.AbsolutePath))] = endpoint;
                        var authority = address.GetLeftPart(UriPartial.Authority);
                        if (!listenAddresses.Contains(authority, StringComparer.OrdinalIgnoreCase))
                        {
                            listenAddresses.Add(authority);
                        }
                    }
                }
            }

            // The server listens where the base addresses say: addresses set on the server before
            // it starts take the place of the configured URLs.
            var serverAddresses = app.ServerFeatures.Get<IServerAddressesFeature>();
            if (serverAddresses != null && !serverAddresses.Addresses.IsReadOnly)
            {
                foreach (var address in listenAddresses)
                {
                    if (!serverAddresses.Addresses.Contains(address, StringComparer.OrdinalIgnoreCase))
                    {
                        serverAddresses.Addresses.Add(address);
                    }
                }
            }

            var stopping = app.ApplicationServices.GetService<IHostApplicationLifetime>()?.ApplicationStopping ?? CancellationToken.None;
            app.UseWebSockets();
            app.Use(async (HttpContext context, Func<Task> next) =>
            {
                if (!routes.TryGetValue(NormalizePath(context.Request.Path.Value), out var endpoint))
                {
                    await next();
                    return;
                }
                await ServiceSession.AcceptAsync(context, endpoint, app.ApplicationServices, stopping);
            });
            return app;
        }

        private static string NormalizePath(string path)
        {
            path = (path ?? string.Empty).TrimEnd('/');
            return path.Length == 0 ? "/" : path;
        }
    }
}
