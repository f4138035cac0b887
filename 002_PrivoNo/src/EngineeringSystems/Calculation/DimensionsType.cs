/*
 * Section kinds numbered 1 to 3, including one with no dimensions.
 */
namespace PrivoNo.EngineeringSystems.Calculation
{
	public enum DimensionsType
	{
		ROUND = 1,
		RECTANGULAR = 2,
		NO_DIMENSIONS = 3
	}
}
