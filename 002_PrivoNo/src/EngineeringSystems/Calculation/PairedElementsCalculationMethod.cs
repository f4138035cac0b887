/*
 * Auto or manual method for paired elements, numbered 1 and 2.
 */
namespace PrivoNo.EngineeringSystems.Calculation
{
	public enum PairedElementsCalculationMethod
    {
        AUTO = 1,
        MANUAL = 2
    }
}
