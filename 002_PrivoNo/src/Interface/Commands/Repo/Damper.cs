/*
 * Family command that adds the parameter set of ET_VENTILATION_DAMPER through
 * AttachEquipmentParameters.
 */
namespace PrivoNo.Interface.Commands.Repo
{
    using Autodesk.Revit.Attributes;
    using Equipment;

    [Transaction(TransactionMode.Manual)]
    public class Damper : AttachEquipmentParameters
    {
        protected override EquipmentTypes EquipmentTypeToAttach() => EquipmentTypes.ET_VENTILATION_DAMPER;
    }
}
