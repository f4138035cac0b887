/*
 * Two methods for calculating pipe drag coefficients, numbered 1 and 2.
 */
namespace PrivoNo.EngineeringSystems.Calculation
{
    public enum PipeFlowDragCoefficient_CalculationMethod
    {
        MAGICAD = 1,
        ALTSHUL = 2
    }
}
