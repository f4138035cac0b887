/*
 * Pairs a CanHandle test with Handle on the same context.
 */
namespace PrivoNo.EngineeringSystems.ElementHandlers
{
	public interface IElementHandler
	{
		bool CanHandle(ElementHandlerContext context);
		ElementHandlerResult Handle(ElementHandlerContext context);
	}
}
