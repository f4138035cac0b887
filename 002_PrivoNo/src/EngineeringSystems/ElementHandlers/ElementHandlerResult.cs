/*
 * Outcome of handling one element: success, whether to skip it, and an optional error message.
 * Both factory methods report Success true, so a skip still counts as success.
 */
namespace PrivoNo.EngineeringSystems.ElementHandlers
{
    public class ElementHandlerResult
    {
        public bool Success { get; set; }
        public bool SkipElement { get; set; }

        public string ErrorMessage { get; set; }
        public static ElementHandlerResult SuccessResult()
        {
            return new ElementHandlerResult { Success = true, SkipElement = false };
        }

        public static ElementHandlerResult SkipResult()
        {
            return new ElementHandlerResult() { Success = true, SkipElement = true };
        }
    }
}
