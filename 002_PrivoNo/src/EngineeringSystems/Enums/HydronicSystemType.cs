/*
 * Values are implicit from 0, so COMMON is the default.
 */
namespace PrivoNo.EngineeringSystems.Enums
{
	public enum HydronicSystemType
	{
		COMMON, HEATING, CHILLER_FANCOIL, VRF
	}
}
