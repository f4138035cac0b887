/*
 * Overpressure command whose calculator type key, sent as the type query, is AirSupplyToElevator2.
 */
namespace PrivoNo.Interface.Commands.FireVentilation.ParametersCalculation
{
    using Autodesk.Revit.Attributes;

    [Transaction(TransactionMode.Manual)]
    public class AirSupplyToElevator2 : Overpressure
    {
        protected override string CalcType() => "AirSupplyToElevator2";
    }
}
