/*
 * -1, 0 and 1 follow CompareTo signs, and INCOMPARABLE (2) marks unordered pairs.
 */
namespace PrivoNo.EngineeringSystems.Calculation
{
	public enum PartialComparisonResult
	{
		LESS = -1,
		EQUAL = 0,
		GREATER = 1,
		INCOMPARABLE = 2
	}
}
