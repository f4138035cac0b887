/*
 * NO_CONSTRAINT is 0, so a default value means no limit.
 */
namespace PrivoNo.EngineeringSystems.Calculation
{
	public enum DoubleConstraintType
    {
		NO_CONSTRAINT = 0,
		UPPER_LIMIT = 1,
		LOWER_LIMIT = 2
	}
}
