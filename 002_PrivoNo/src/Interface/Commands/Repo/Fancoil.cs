/*
 * Family command that adds the parameter set of ET_CHF_FANCOIL through AttachEquipmentParameters.
 */
namespace PrivoNo.Interface.Commands.Repo
{
    using Autodesk.Revit.Attributes;
    using Equipment;

    [Transaction(TransactionMode.Manual)]
    public class Fancoil : AttachEquipmentParameters
    {
        protected override EquipmentTypes EquipmentTypeToAttach() => EquipmentTypes.ET_CHF_FANCOIL;
    }
}
