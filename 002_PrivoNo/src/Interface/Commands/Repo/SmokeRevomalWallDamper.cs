/*
 * Family command that adds the parameter set of ET_VENTILATION_SMOKE_REMOVAL_WALL_DAMPER through
 * AttachEquipmentParameters.
 */
namespace PrivoNo.Interface.Commands.Repo
{
    using Autodesk.Revit.Attributes;
    using Equipment;

    [Transaction(TransactionMode.Manual)]
    public class SmokeRevomalWallDamper : AttachEquipmentParameters
    {
        protected override EquipmentTypes EquipmentTypeToAttach() => EquipmentTypes.ET_VENTILATION_SMOKE_REMOVAL_WALL_DAMPER;
    }
}
