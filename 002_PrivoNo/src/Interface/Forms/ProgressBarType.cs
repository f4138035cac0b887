/*
 * Values are implicit, so PERCENT_TEXT (0) is the default.
 */
namespace PrivoNo.Interface.Forms
{
	public enum ProgressBarType
	{
		PERCENT_TEXT, PERCENT, TEXT
	}
}
