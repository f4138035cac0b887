// Small working replacement of CoreWCF, which is not served here: the base of the bindings an
// endpoint is added with.

namespace CoreWCF.Channels
{
    public abstract class Binding
    {
        /// <summary>
        /// How long a session may stay without receiving a message before it is closed;
        /// TimeSpan.MaxValue (or anything past what a timer can hold) never closes it.
        /// </summary>
        public TimeSpan ReceiveTimeout { get; set; } = TimeSpan.FromMinutes(10);
    }
}
