/*
 * Values are implicit, so DEFAULT_WARNING (0) is the default.
 */
namespace PrivoNo.Interface.Forms
{
	public enum WarningMode
	{
		DEFAULT_WARNING, NO_CANCEL_WARNING, DEFAULT_ERROR
	}
}
