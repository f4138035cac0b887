/*
 * Adds a UseServiceModel overload on WebApplication so the minimal hosting model can configure
 * CoreWCF in one call. It checks the argument, delegates to the IApplicationBuilder version and
 * hands the same app back as an IHost.
 */
using CoreWCF.Channels;
using CoreWCF.Configuration;
using System;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.AspNetCore.Http;

namespace CoreWCF.Configuration
{
    internal static class WebApplicationExtensions
    {
        public static IHost UseServiceModel(this WebApplication app, Action<IServiceBuilder> configureServices)
        {
            // The check runs before the cast, so a null app fails here with an exception naming
            // app.
            if (app == null)
            {
                throw new ArgumentNullException(nameof(app));
            }

            ((IApplicationBuilder)app).UseServiceModel(configureServices);

            return app;
        }
    }
}
