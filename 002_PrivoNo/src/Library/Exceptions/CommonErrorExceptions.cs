/*
 * Two known-error types for parameter problems. They differ only by type, so callers can catch
 * each case separately.
 */
namespace PrivoNo.Library.Exceptions
{
    public class ParameterIsReadOnlyException : KnownErrorException
    {
        public ParameterIsReadOnlyException(string message, string description = "") : base(message, description) { }
    }

    public class ParameterNotFoundException : KnownErrorException
    {
        public ParameterNotFoundException(string message, string description = "") : base(message, description) { }
    }
}
