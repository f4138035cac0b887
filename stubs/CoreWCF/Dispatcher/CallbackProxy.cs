// Small working replacement of CoreWCF, which is not served here: the callback channel that
// OperationContext.GetCallbackChannel returns; each one-way call is sent to the client.

using System.Reflection;

namespace CoreWCF.Dispatcher
{
    internal class CallbackProxy : DispatchProxy
    {
        private ServiceSession _Session;
        private ContractDispatcher _Contract;

        internal static object Create(Type callbackContract, ServiceSession session)
        {
            var proxy = DispatchProxy.Create(callbackContract, typeof(CallbackProxy));
            ((CallbackProxy)proxy)._Session = session;
            ((CallbackProxy)proxy)._Contract = session.Contract;
            return proxy;
        }

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            var operation = _Contract.FindCallbackOperation(targetMethod);
            if (operation == null)
            {
                throw new NotSupportedException(targetMethod.Name + " is not an operation of the callback contract.");
            }
            if (!operation.IsOneWay)
            {
                throw new NotSupportedException("Only one-way callback operations are supported; " + targetMethod.Name + " is not one-way.");
            }
            var message = operation.CreateCallback(_Session.MessageVersion, args ?? Array.Empty<object>());
            // The caller may block a thread whose synchronization context would run the send's
            // continuations (Revit's UI thread): the send runs on the thread pool.
            Task.Run(() => _Session.SendAsync(message, CancellationToken.None)).GetAwaiter().GetResult();
            return null;
        }
    }
}
