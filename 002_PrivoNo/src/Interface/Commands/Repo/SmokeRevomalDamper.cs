/*
 * Family command that adds the parameter set of ET_VENTILATION_SMOKE_REMOVAL_DAMPER through
 * AttachEquipmentParameters.
 */
namespace PrivoNo.Interface.Commands.Repo
{
    using Autodesk.Revit.Attributes;
    using Equipment;

    [Transaction(TransactionMode.Manual)]
    public class SmokeRevomalDamper : AttachEquipmentParameters
    {
        protected override EquipmentTypes EquipmentTypeToAttach() => EquipmentTypes.ET_VENTILATION_SMOKE_REMOVAL_DAMPER;
    }
}
