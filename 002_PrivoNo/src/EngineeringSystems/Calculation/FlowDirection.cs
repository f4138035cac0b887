/*
 * Uses +1 and -1, so FROM equals TO negated.
 */
namespace PrivoNo.EngineeringSystems.Calculation
{
    public enum FlowDirection
    {
        TO  = 1,
        FROM = -1
    }
}
