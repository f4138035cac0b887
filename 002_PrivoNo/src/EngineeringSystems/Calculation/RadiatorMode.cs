/*
 * Radiators are calculated either by power or by volume flow.
 */
namespace PrivoNo.EngineeringSystems.Calculation
{
	public enum RadiatorMode
	{
		CALC_BY_POWER = 1,
		CALC_BY_VOLUME_FLOW = 2
	}
}
