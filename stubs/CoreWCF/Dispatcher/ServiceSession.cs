// Small working replacement of CoreWCF, which is not served here: one client session of a
// NetHttpBinding duplex endpoint. The System.ServiceModel client opens a WebSocket with the
// subprotocol "soap" (headers soap-content-type: application/soap+msbinsession1 and
// microsoft-binary-transfer-mode: Buffered); each binary WebSocket message then carries exactly
// one SOAP 1.2 / WS-Addressing 1.0 message in the session form of the binary encoding, whose
// dynamic dictionary lives as long as the connection, in each direction. Requests are dispatched
// by Action, in order, to the session's service instance; replies carry RelatesTo; callback
// calls are sent on the same connection.

using System.Collections.Concurrent;
using System.Net;
using System.Net.WebSockets;
using System.Xml;
using CoreWCF.Configuration;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using SM = System.ServiceModel;
using SMC = System.ServiceModel.Channels;

namespace CoreWCF.Dispatcher
{
    /// <summary>
    /// Serves one WebSocket connection. AcceptAsync checks the upgrade request, then RunAsync
    /// receives one binary message at a time and decodes it with a session encoder. It dispatches
    /// each message by Action to a single service instance, made on the first call, and sends back
    /// the reply or a fault. Replies, and callbacks from CallbackProxy, all go through SendAsync,
    /// which encodes and sends under one lock. When the loop ends, the session is marked closed,
    /// the socket is closed and disposed, and the instance is disposed when it is disposable.
    /// </summary>
    internal sealed class ServiceSession
    {
        private const string SubProtocol = "soap";
        private const string SoapContentTypeHeader = "soap-content-type";
        private const string BinarySessionContentType = "application/soap+msbinsession1";
        private const string BinaryTransferModeHeader = "microsoft-binary-transfer-mode";
        private const string FaultAction = "http://www.w3.org/2005/08/addressing/soap/fault";
        // The reason a service without exception details in its faults gives for an operation that threw.
        private const string InternalErrorReason = "The server was unable to process the request due to an internal error.";
        private static readonly TimeSpan SendTimeout = TimeSpan.FromMinutes(1);

        private readonly WebSocket _Socket;
        private readonly EndpointEntry _Endpoint;
        private readonly IServiceProvider _Services;
        private readonly SMC.MessageEncoder _Encoder;
        private readonly SMC.BufferManager _BufferManager;
        private readonly SemaphoreSlim _SendLock = new SemaphoreSlim(1, 1);
        private readonly ConcurrentDictionary<Type, object> _CallbackChannels = new ConcurrentDictionary<Type, object>();
        private object _Instance;
        private volatile bool _Closed;

        private ServiceSession(WebSocket socket, EndpointEntry endpoint, IServiceProvider services)
        {
            _Socket = socket;
            _Endpoint = endpoint;
            _Services = services;
            var encoding = new SMC.BinaryMessageEncodingBindingElement();
            // The limits are the binding's message size; strings and arrays are not limited further.
            XmlDictionaryReaderQuotas.Max.CopyTo(encoding.ReaderQuotas);
            _Encoder = encoding.CreateMessageEncoderFactory().CreateSessionEncoder();
            _BufferManager = SMC.BufferManager.CreateBufferManager(0, int.MaxValue);
        }

        internal static async Task AcceptAsync(HttpContext context, EndpointEntry endpoint, IServiceProvider services, CancellationToken stopping)
        {
            if (!context.WebSockets.IsWebSocketRequest || !context.WebSockets.WebSocketRequestedProtocols.Contains(SubProtocol, StringComparer.OrdinalIgnoreCase))
            {
                // Only duplex (WebSocket) sessions are served here.
                context.Response.StatusCode = StatusCodes.Status400BadRequest;
                return;
            }
            string contentType = context.Request.Headers[SoapContentTypeHeader];
            string transferMode = context.Request.Headers[BinaryTransferModeHeader];
            if ((!string.IsNullOrEmpty(contentType) && !string.Equals(contentType, BinarySessionContentType, StringComparison.OrdinalIgnoreCase))
                || (!string.IsNullOrEmpty(transferMode) && !string.Equals(transferMode, "Buffered", StringComparison.OrdinalIgnoreCase)))
            {
                context.Response.StatusCode = StatusCodes.Status415UnsupportedMediaType;
                return;
            }
            var socket = await context.WebSockets.AcceptWebSocketAsync(SubProtocol).ConfigureAwait(false);
            using (var aborted = CancellationTokenSource.CreateLinkedTokenSource(context.RequestAborted, stopping))
            {
                await new ServiceSession(socket, endpoint, services).RunAsync(aborted.Token).ConfigureAwait(false);
            }
        }

        internal ContractDispatcher Contract
        {
            get { return _Endpoint.Contract; }
        }

        internal SMC.MessageVersion MessageVersion
        {
            get { return _Encoder.MessageVersion; }
        }

        internal T GetCallbackChannel<T>()
        {
            if (_Endpoint.Contract.CallbackContractType == null || !typeof(T).IsAssignableFrom(_Endpoint.Contract.CallbackContractType))
            {
                throw new InvalidOperationException(typeof(T).FullName + " is not the callback contract of " + _Endpoint.Contract.ContractType.FullName + ".");
            }
            return (T)_CallbackChannels.GetOrAdd(typeof(T), type => CallbackProxy.Create(type, this));
        }

        private async Task RunAsync(CancellationToken aborted)
        {
            try
            {
                while (true)
                {
                    var buffer = await ReceiveAsync(aborted).ConfigureAwait(false);
                    if (buffer == null)
                    {
                        break;
                    }
                    var request = _Encoder.ReadMessage(buffer.Value, _BufferManager);
                    try
                    {
                        if (!await DispatchAsync(request, aborted).ConfigureAwait(false))
                        {
                            break;
                        }
                    }
                    finally
                    {
                        request.Close();
                    }
                }
            }
            catch (Exception ex) when (ex is OperationCanceledException || ex is WebSocketException || ex is IOException || ex is Microsoft.AspNetCore.Connections.ConnectionAbortedException)
            {
                // The client went away, the session idled past ReceiveTimeout or the host stops.
            }
            finally
            {
                _Closed = true;
                await CloseAsync().ConfigureAwait(false);
                (_Instance as IDisposable)?.Dispose();
            }
        }

        /// <summary>One whole WebSocket message, or null when the client closed the session.</summary>
        private async Task<ArraySegment<byte>?> ReceiveAsync(CancellationToken aborted)
        {
            using (var idle = CancellationTokenSource.CreateLinkedTokenSource(aborted))
            {
                var receiveTimeout = _Endpoint.Binding.ReceiveTimeout;
                // A buffered message must fit both limits.
                long maxSize = Math.Min(_Endpoint.Binding.MaxReceivedMessageSize, _Endpoint.Binding.MaxBufferSize);
                if (receiveTimeout > TimeSpan.Zero && receiveTimeout.TotalMilliseconds < int.MaxValue)
                {
                    idle.CancelAfter(receiveTimeout);
                }
                var stream = new MemoryStream();
                var chunk = new byte[16384];
                while (true)
                {
                    var result = await _Socket.ReceiveAsync(new ArraySegment<byte>(chunk), idle.Token).ConfigureAwait(false);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        return null;
                    }
                    if (result.MessageType != WebSocketMessageType.Binary)
                    {
                        throw new ProtocolViolationException("A text WebSocket message was received; the binary encoding sends binary messages.");
                    }
                    if (stream.Length + result.Count > maxSize)
                    {
                        throw new ProtocolViolationException("A message larger than MaxReceivedMessageSize/MaxBufferSize (" + maxSize + " bytes) was received.");
                    }
                    stream.Write(chunk, 0, result.Count);
                    if (result.EndOfMessage)
                    {
                        return new ArraySegment<byte>(stream.GetBuffer(), 0, (int)stream.Length);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the request's operation and sends its reply. False when the operation threw: the
        /// session ends (the client faults its channel on the InternalServiceFault it is sent).
        /// </summary>
        private async Task<bool> DispatchAsync(SMC.Message request, CancellationToken aborted)
        {
            bool keepSession = true;
            var action = request.Headers.Action;
            var operation = _Endpoint.Contract.FindOperation(action);
            SMC.Message reply;
            if (operation == null)
            {
                reply = CreateFault(request, "ActionNotSupported", "The message with Action '" + action + "' cannot be processed at the receiver.");
            }
            else
            {
                try
                {
                    Invoke(operation, request);
                    reply = operation.IsOneWay ? null : operation.CreateReply(_Encoder.MessageVersion, request);
                }
                catch (Exception)
                {
                    // Every exception becomes an InternalServiceFault and ends the session, a
                    // FaultException included, unlike CoreWCF, which sends a FaultException's own
                    // code and reason and keeps the session open.
                    reply = operation.IsOneWay ? null : CreateFault(request, "InternalServiceFault", InternalErrorReason);
                    keepSession = false;
                }
            }
            if (reply != null)
            {
                await SendAsync(reply, aborted).ConfigureAwait(false);
            }
            return keepSession;
        }

        private void Invoke(OperationDispatcher operation, SMC.Message request)
        {
            var arguments = operation.ReadArguments(request);
            var instance = GetInstance();
            var previous = OperationContext.Current;
            OperationContext.Current = new OperationContext(this);
            try
            {
                operation.Method.Invoke(instance, arguments);
            }
            finally
            {
                OperationContext.Current = previous;
            }
        }

        /// <summary>The session's service instance (InstanceContextMode.PerSession), made on its first call.</summary>
        private object GetInstance()
        {
            return _Instance ??= ActivatorUtilities.CreateInstance(_Services, _Endpoint.Service.ServiceType);
        }

        private SMC.Message CreateFault(SMC.Message request, string subcode, string reason)
        {
            var code = new SM.FaultCode("Receiver", new SM.FaultCode(subcode, "http://schemas.microsoft.com/net/2005/12/windowscommunicationfoundation/dispatcher"));
            var message = SMC.Message.CreateMessage(_Encoder.MessageVersion, code, reason, FaultAction);
            message.Headers.RelatesTo = request.Headers.MessageId;
            return message;
        }

        /// <summary>Sends one message as one binary WebSocket message.</summary>
        internal async Task SendAsync(SMC.Message message, CancellationToken cancellationToken)
        {
            if (_Closed)
            {
                throw new SM.CommunicationObjectAbortedException("The session's connection is closed.");
            }
            await _SendLock.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                if (_Closed)
                {
                    throw new SM.CommunicationObjectAbortedException("The session's connection is closed.");
                }
                // Encoding happens under the lock too: the session encoder's dictionary must see
                // the messages in the order they are sent.
                var encoded = _Encoder.WriteMessage(message, int.MaxValue, _BufferManager);
                try
                {
                    using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                    {
                        timeout.CancelAfter(SendTimeout);
                        await _Socket.SendAsync(encoded, WebSocketMessageType.Binary, true, timeout.Token).ConfigureAwait(false);
                    }
                }
                finally
                {
                    _BufferManager.ReturnBuffer(encoded.Array);
                    message.Close();
                }
            }
            catch (Exception ex) when (ex is WebSocketException || ex is OperationCanceledException || ex is IOException || ex is ObjectDisposedException)
            {
                _Closed = true;
                throw new SM.CommunicationObjectAbortedException("The message could not be sent: the session's connection is closed.", ex);
            }
            finally
            {
                _SendLock.Release();
            }
        }

        private async Task CloseAsync()
        {
            try
            {
                // A callback being sent finishes first: a WebSocket sends one message at a time.
                if (await _SendLock.WaitAsync(TimeSpan.FromSeconds(5)).ConfigureAwait(false))
                {
                    try
                    {
                        if (_Socket.State == WebSocketState.Open || _Socket.State == WebSocketState.CloseReceived)
                        {
                            using (var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(5)))
                            {
                                await _Socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, timeout.Token).ConfigureAwait(false);
                            }
                        }
                    }
                    finally
                    {
                        _SendLock.Release();
                    }
                }
            }
            catch (Exception)
            {
                // Closing is best effort: the connection may already be gone.
            }
            _Socket.Dispose();
        }
    }
}
