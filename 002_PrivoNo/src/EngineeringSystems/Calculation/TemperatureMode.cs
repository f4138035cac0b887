/*
 * Temperature is either constant or changing, numbered 1 and 2.
 */
namespace PrivoNo.EngineeringSystems.Calculation
{
	public enum TemperatureMode
	{
		CONSTANT = 1,
		CHANGING = 2
	}
}
