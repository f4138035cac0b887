/*
 * Overpressure command whose calculator type key, sent as the type query, is
 * AirSupplyToUndergroundElevator.
 */
namespace PrivoNo.Interface.Commands.FireVentilation.ParametersCalculation
{
    using Autodesk.Revit.Attributes;

    [Transaction(TransactionMode.Manual)]
    public class AirSupplyToUndergroundElevator : Overpressure
    {
        protected override string CalcType() => "AirSupplyToUndergroundElevator";
    }
}
