/*
 * Chooses whether rooms are used, numbered 1 and 2.
 */
namespace PrivoNo.EngineeringSystems.Calculation
{
	public enum RoomUseSettings
	{
		USE_ROOMS = 1,
		DO_NOT_USE_ROOMS = 2,
	}
}
