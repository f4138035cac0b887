/*
 * Family command that adds the parameter set of ET_HEATING_COLLECTOR through
 * AttachEquipmentParameters.
 */
namespace PrivoNo.Interface.Commands.Repo
{
    using Autodesk.Revit.Attributes;
    using Equipment;

    [Transaction(TransactionMode.Manual)]
    public class HeatingCollector : AttachEquipmentParameters
    {
        protected override EquipmentTypes EquipmentTypeToAttach() => EquipmentTypes.ET_HEATING_COLLECTOR;
    }
}
