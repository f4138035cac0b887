/*
 * Hosts, on first use, an in-process CoreWCF service at localhost:5000 whose endpoint path is a
 * new GUID; Browser passes that same GUID to the child process. Calls into
 * ServiceImplementation.SendMessage go to EventHandler.Handle. Outgoing messages use the callback
 * channel stored by the latest Connect call, so Connect must come before Service.SendMessage.
 */
using CoreWCF;
using CoreWCF.Channels;
using CoreWCF.Configuration;
using CoreWCF.Description;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using System;
using PrivoNo.CoreWCFCommonLib.WCFInterfaces;

namespace PrivoNo.CloudService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    public class Service
    {
        protected static Service _Instance;
        public static Service Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new Service();
                }
                return _Instance;
            }
        }

        protected string _GUID;
        public string GUID
        {
            get { return _GUID; }
        }

        protected Service() 
        {
            _GUID = Guid.NewGuid().ToString();
            var builder = WebApplication.CreateBuilder();
            builder.Services.AddServiceModelServices();
            builder.Services.AddServiceModelMetadata();
            builder.Services.AddSingleton<IServiceBehavior, UseRequestHeadersForMetadataAddressBehavior>();
            var app = builder.Build();

            var binding = new NetHttpBinding(BasicHttpSecurityMode.None);
            // Message size limits are raised to Int32.MaxValue and the receive timeout is
            // TimeSpan.MaxValue, so large payloads are accepted and an idle session is not closed.
            binding.MaxReceivedMessageSize = Int32.MaxValue;
            binding.MaxBufferSize = Int32.MaxValue;
            binding.ReceiveTimeout = TimeSpan.MaxValue;


            app.UseServiceModel(builder =>
            {
                builder.AddService<ServiceImplementation>(serviceOptions =>
                {
                    serviceOptions.BaseAddresses.Add(new Uri("http://localhost:5000"));
                }).AddServiceEndpoint<ServiceImplementation, IService>(
                    binding, "/" + _GUID);
            });
            // Configure ServiceMetadataBehavior to support HTTP and HTTPS
            var serviceMetadataBehavior = app.Services.GetRequiredService<ServiceMetadataBehavior>();
            serviceMetadataBehavior.HttpGetEnabled = true;
            serviceMetadataBehavior.HttpsGetEnabled = true;

            // Start launches the host and returns, so the constructor does not block the caller.
            app.Start();
        }

        public void SendMessage(string message)
        {
            // Goes through the static Callback; before any Connect it is null and this call throws
            // NullReferenceException.
            ServiceImplementation.Callback.SendCallbackMessage(message);
        }

        [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
        public class ServiceImplementation : IService
        {

            public void Connect()
            {
                Callback = OperationContext.Current.GetCallbackChannel<IClient>();
            }

            /// <summary>
            /// Static and shared by every session: each Connect overwrites it, and outgoing
            /// messages go to the client that connected last.
            /// </summary>
            public static IClient Callback { get; set; }

            public void SendMessage(string message)
            {
                EventHandler.Instance.Handle(message);
            }
        }
    }

}
