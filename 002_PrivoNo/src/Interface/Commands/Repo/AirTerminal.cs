/*
 * Family command that adds the parameter set of ET_VENTILATION_AIR_TERMINAL through
 * AttachEquipmentParameters.
 */
namespace PrivoNo.Interface.Commands.Repo
{
    using Autodesk.Revit.Attributes;
    using Equipment;

    [Transaction(TransactionMode.Manual)]
    public class AirTerminal : AttachEquipmentParameters
    {
        protected override EquipmentTypes EquipmentTypeToAttach() => EquipmentTypes.ET_VENTILATION_AIR_TERMINAL;
    }
}
