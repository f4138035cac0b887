/*
 * Terminal volume flow is either the default or calculated proportionally.
 */
namespace PrivoNo.EngineeringSystems.Calculation
{
	public enum TerminalsVolumeFlowMode
	{
		DEFAULT = 1,
		CALCULATE_PROPORTIONAL = 2
	}
}
