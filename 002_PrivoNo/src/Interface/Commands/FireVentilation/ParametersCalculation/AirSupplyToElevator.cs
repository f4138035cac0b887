/*
 * Overpressure command whose calculator type key, sent as the type query, is AirSupplyToElevator.
 */
namespace PrivoNo.Interface.Commands.FireVentilation.ParametersCalculation
{
    using Autodesk.Revit.Attributes;

    [Transaction(TransactionMode.Manual)]
    public class AirSupplyToElevator : Overpressure
    {
        protected override string CalcType() => "AirSupplyToElevator";
    }
}
