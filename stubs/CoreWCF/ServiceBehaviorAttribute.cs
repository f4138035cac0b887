// Small working replacement of CoreWCF, which is not served here: ServiceBehaviorAttribute and
// InstanceContextMode, read by the dispatcher to decide how many service instances it creates.

namespace CoreWCF
{
    /// <summary>How many service instances serve the clients.</summary>
    public enum InstanceContextMode
    {
        /// <summary>One instance for each client session (each WebSocket connection).</summary>
        PerSession,
        /// <summary>A new instance for each call.</summary>
        PerCall,
        /// <summary>One instance for all clients.</summary>
        Single,
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ServiceBehaviorAttribute : Attribute
    {
        public InstanceContextMode InstanceContextMode { get; set; } = InstanceContextMode.PerSession;
    }
}
