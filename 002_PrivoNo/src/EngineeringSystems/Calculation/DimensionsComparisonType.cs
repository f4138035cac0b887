/*
 * Two ways to compare dimensions, internal or nominal, numbered from 1.
 */
namespace PrivoNo.EngineeringSystems.Calculation
{
	public enum DimensionsComparisonType
	{
		INTERNAL = 1,
		NOMINAL = 2
	}
}
