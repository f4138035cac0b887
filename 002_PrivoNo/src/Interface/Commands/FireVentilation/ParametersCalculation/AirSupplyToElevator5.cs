/*
 * Overpressure command whose calculator type key, sent as the type query, is AirSupplyToElevator5.
 */
namespace PrivoNo.Interface.Commands.FireVentilation.ParametersCalculation
{
    using Autodesk.Revit.Attributes;

    [Transaction(TransactionMode.Manual)]
    public class AirSupplyToElevator5 : Overpressure
    {
        protected override string CalcType() => "AirSupplyToElevator5";
    }
}
