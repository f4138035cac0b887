// Small working replacement of CoreWCF, which is not served here: OperationContext.Current, set
// while a service operation runs, and the duplex callback channel of the calling session.

using CoreWCF.Dispatcher;

namespace CoreWCF
{
    public sealed class OperationContext
    {
        private static readonly AsyncLocal<OperationContext> _Current = new AsyncLocal<OperationContext>();

        private readonly ServiceSession _Session;

        internal OperationContext(ServiceSession session)
        {
            _Session = session;
        }

        /// <summary>The context of the operation running on this flow, or null outside one.</summary>
        public static OperationContext Current
        {
            get { return _Current.Value; }
            internal set { _Current.Value = value; }
        }

        /// <summary>
        /// A proxy of the session's callback contract: each call is sent to the client over the
        /// session's connection.
        /// </summary>
        public T GetCallbackChannel<T>()
        {
            return _Session.GetCallbackChannel<T>();
        }
    }
}
