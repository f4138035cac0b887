/*
 * Family command that adds the parameter set of ET_HYDRAULICS_ACCESSORY through
 * AttachEquipmentParameters.
 */
namespace PrivoNo.Interface.Commands.Repo
{
    using Autodesk.Revit.Attributes;
    using Equipment;

    [Transaction(TransactionMode.Manual)]
    public class Accessory : AttachEquipmentParameters
    {
        protected override EquipmentTypes EquipmentTypeToAttach() => EquipmentTypes.ET_HYDRAULICS_ACCESSORY;
    }
}
