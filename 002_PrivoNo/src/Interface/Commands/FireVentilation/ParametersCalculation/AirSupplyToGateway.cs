/*
 * Overpressure command whose calculator type key, sent as the type query, is AirSupplyToGateway.
 */
namespace PrivoNo.Interface.Commands.FireVentilation.ParametersCalculation
{
    using Autodesk.Revit.Attributes;

    [Transaction(TransactionMode.Manual)]
    public class AirSupplyToGateway : Overpressure
    {
        protected override string CalcType() => "AirSupplyToGateway";
    }
}
