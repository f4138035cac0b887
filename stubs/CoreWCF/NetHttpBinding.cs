// Small working replacement of CoreWCF, which is not served here: NetHttpBinding (binary-encoded
// SOAP 1.2 with WS-Addressing 1.0; duplex contracts run over WebSockets) and its security mode.

using CoreWCF.Channels;

namespace CoreWCF
{
    public enum BasicHttpSecurityMode
    {
        /// <summary>No transport or message security: plain http:// and ws://.</summary>
        None,
    }

    public class NetHttpBinding : Binding
    {
        public NetHttpBinding(BasicHttpSecurityMode securityMode)
        {
        }

        /// <summary>Largest message, in bytes, a session accepts; a larger one closes it.</summary>
        public long MaxReceivedMessageSize { get; set; } = 65536;

        /// <summary>Largest buffer, in bytes, one received message is read into.</summary>
        public int MaxBufferSize { get; set; } = 65536;
    }
}
