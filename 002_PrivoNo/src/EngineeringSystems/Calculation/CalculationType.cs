/*
 * Calculation modes numbered 1 to 4. Zero is not a named mode.
 */
namespace PrivoNo.EngineeringSystems.Calculation
{
	public enum CalculationType
	{
		CALCULATE_DIMENSIONS = 1,
		BALANCING = 2,
		CALCULATE_DIMENSIONS_NO_BALANCING = 3,
		CALCULATE_DIMENSIONS_NO_BALANCING_SINGLE_OPENED_VALVE = 4
	}
}
