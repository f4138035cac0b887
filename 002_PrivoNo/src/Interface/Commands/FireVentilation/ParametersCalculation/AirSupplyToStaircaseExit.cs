/*
 * Overpressure command whose calculator type key is AirSupplyToStaircase2, which differs from the
 * class name.
 */
namespace PrivoNo.Interface.Commands.FireVentilation.ParametersCalculation
{
    using Autodesk.Revit.Attributes;

    [Transaction(TransactionMode.Manual)]
    public class AirSupplyToStaircaseExit : Overpressure
    {
        protected override string CalcType() => "AirSupplyToStaircase2";
    }
}
