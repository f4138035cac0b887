/*
 * Overpressure command whose calculator type key, sent as the type query, is AirSupplyToStaircase.
 */
namespace PrivoNo.Interface.Commands.FireVentilation.ParametersCalculation
{
    using Autodesk.Revit.Attributes;

    [Transaction(TransactionMode.Manual)]
    public class AirSupplyToStaircase : Overpressure
    {
        protected override string CalcType() => "AirSupplyToStaircase";
    }
}
