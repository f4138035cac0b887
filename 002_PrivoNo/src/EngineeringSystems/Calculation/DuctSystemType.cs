/*
 * Four duct system kinds numbered from 1. Zero has no name.
 */
namespace PrivoNo.EngineeringSystems.Calculation
{
	public enum DuctSystemType
	{
		SUPPLY_AIR = 1,
		RETURN_AIR = 2,
		SUPPLY_AIR_FLUE = 3,
		RETURN_AIR_FLUE = 4,
	}
}
