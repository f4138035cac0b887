// Small working replacement of CoreWCF, which is not served here: ServiceBehaviorAttribute and
// InstanceContextMode as the add-in's service names them; the dispatcher makes one service
// instance for each session, the one mode the service uses.

namespace CoreWCF
{
    /// <summary>How many service instances serve the clients.</summary>
    public enum InstanceContextMode
    {
        /// <summary>One instance for each client session (each WebSocket connection).</summary>
        PerSession,
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ServiceBehaviorAttribute : Attribute
    {
        public InstanceContextMode InstanceContextMode { get; set; } = InstanceContextMode.PerSession;
    }
}
