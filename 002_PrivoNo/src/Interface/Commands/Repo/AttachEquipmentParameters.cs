/*
 * Base command that adds an equipment type's cloud parameters to the family open in Revit;
 * subclasses choose only the EquipmentTypes value. ExecuteCore rejects non-family documents. In
 * one transaction it walks the type's parameter list from EquipmentTypesDictionary, looks each
 * entry up in CloudParametersDictionary, and attaches those the family lacks.
 */
namespace PrivoNo.Interface.Commands.Repo
{
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using Equipment;
    using Library.Exceptions;
    using Parameters;
    using Resources;

    [Transaction(TransactionMode.Manual)]
    public abstract class AttachEquipmentParameters : PrivoNoExternalCommandBase
    {
        protected abstract EquipmentTypes EquipmentTypeToAttach();

        protected override Result ExecuteCore(ExternalCommandData revit, ref string message, ElementSet elements)
        {
            // FamilyManager belongs to family documents, so a project document gets a warning and
            // Cancelled.
            if (!revit.Application.ActiveUIDocument.Document.IsFamilyDocument)
            {
                MessageWindow.Info(MainMenu.RepoPanel_Warning, MainMenu.RepoPanel_Warning);
                return Result.Cancelled;
            }

            using (Transaction transaction = new Transaction(revit.Application.ActiveUIDocument.Document, "Adding parameters to family."))
            {
                transaction.Start();

                FamilyManager familyManager = revit.Application.ActiveUIDocument.Document.FamilyManager;
                foreach (CloudParameters parameterName in EquipmentTypesDictionary.Instance[EquipmentTypeToAttach()].Parameters)
                {
                    CloudParameter parameter = CloudParametersDictionary.Instance[parameterName];
                    // A parameter is skipped if the family already has it by definition or by
                    // name, so a second run adds nothing and no duplicate names arise.
                    if (familyManager.get_Parameter(parameter.Definition) == null && familyManager.get_Parameter(parameter.Name) == null)
                    {
                        parameter.AttachToFamilyManager(familyManager);
                        // Only the equipment-type parameter gets a value, the enum name such as
                        // ET_CHF_CHILLER, and only when it was newly attached in this run.
                        if (parameterName == CloudParameters.HCP_EQUIPMENT_TYPE)
                        {
                            parameter.Set(EquipmentTypeToAttach().ToString());
                        }
                    }
                }
                transaction.Commit();
            }

            MessageWindow.Info(MainMenu.RepoPanel_Attached, MainMenu.RepoPanel_Attached);
            return Result.Succeeded;
        }
    }
}
