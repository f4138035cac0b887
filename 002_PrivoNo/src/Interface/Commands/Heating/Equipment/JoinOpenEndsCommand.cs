/*
 * Joins the open ends of one supply and one return hydronic pipe by creating and placing a
 * numbered linker family. ExecuteCore reads the current selection and has ValidateSelection check
 * it. It then takes the two pipes in selection order and picks the lowest free joiner number from
 * existing family names. Next it has LinkerFamilyCreator build the family from both pipes and
 * LinkerFamilyPlacer place it. If validation fails, the message is shown and the command returns
 * Cancelled before anything is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using PrivoNo.Equipment.SystemsLinkerEquipment;
using PrivoNo.Resources;

namespace PrivoNo.Interface.Commands.Heating.Equipment
{
    [Transaction(TransactionMode.Manual)]
    public class JoinOpenEndsCommand : PrivoNoExternalCommandBase
    {
        protected override Result ExecuteCore(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            Document currentDocument = uidoc.Document;

            // Elements of any kind are gathered here; validation and the steps below look only at
            // pipes, so other selected elements are ignored rather than rejected.
            Element[] selectedElements = uidoc.Selection.GetElementIds().Select(id => currentDocument.GetElement(id)).ToArray();
            string errorMessage = ValidateSelection(selectedElements, currentDocument);
            if (!String.IsNullOrEmpty(errorMessage))
            {
                MessageWindow.Info(Resources.MainMenu.PluginTabName, errorMessage);
                return Result.Cancelled;
            }

            // Indexing 0 and 1 relies on validation having confirmed exactly two pipes; which pipe
            // counts as first follows the order of GetElementIds.
            Pipe[] selectedPipes = selectedElements.OfType<Pipe>().ToArray();
            Pipe firstPipe = selectedPipes[0];
            Pipe secondPipe = selectedPipes[1];

            int joinerNumber = GetCurrentJoinerNumber(currentDocument);
            LinkerFamilyCreator linkerCreator = new LinkerFamilyCreator(firstPipe, secondPipe, commandData.Application);
            Family linkerFamily = linkerCreator.CreateLinkerFamily(joinerNumber);

            // The placer needs the family returned by the creator, so creation must come first.
            LinkerFamilyPlacer placer = new LinkerFamilyPlacer(firstPipe, secondPipe);
            placer.PlaceLinkerFamily(linkerFamily);

            return Result.Succeeded;
        }

        /// <summary>
        /// Returns the smallest positive integer not yet used as N in a family named like joiner_N.
        /// For example, existing numbers {1, 2, 4} give 3, {1, 2, 3} give 4, and no joiner families
        /// give 1.
        /// </summary>
        private static int GetCurrentJoinerNumber(Document currentDocument)
        {
            // Every family name that contains joiner_ must have an integer as its second
            // underscore-separated part, as in joiner_3 or joiner_3_x, or int.Parse throws.
            // Duplicate numbers are kept.
            int[] joinerNumbers = new FilteredElementCollector(currentDocument)
                .OfClass(typeof(Family))
                .Cast<Family>()
                .Where(f => f.Name.Contains("joiner_"))
                .Select(f => int.Parse(f.Name.Split('_')[1]))
                .ToArray();

            if (joinerNumbers.Length == 0)
            {
                return 1;
            }

            // Checking only 1..Length is enough: if every one of those is present, Length+1 is
            // free, and the loop exits with exactly that value. For example, {1, 2, 3} ends with
            // nextNumber = 4.
            int nextNumber = 1;
            while (nextNumber <= joinerNumbers.Length)
            {
                if (!joinerNumbers.Contains(nextNumber))
                {
                    return nextNumber;
                }
                nextNumber++;
            }

            return nextNumber;
        }

        /// <summary>
        /// Returns null for a valid selection, otherwise a Messages text. The checks run in order,
        /// so the first rule that fails decides the message.
        /// </summary>
        private string ValidateSelection(Element[] selectedElements, Document currentDocument)
        {
            List<Pipe> selectedPipes = selectedElements.OfType<Pipe>().ToList();

            // A selection with no pipes at all, even if other elements are selected, gets its own
            // message before the count checks.
            if (!selectedPipes.Any())
            {
                return Messages.JoinOpenEnds_NoPipesSelected;
            }
            if (selectedPipes.Count < 2)
            {
                return Messages.JoinOpenEnds_SelectTwoPipes;
            }
            if (selectedPipes.Count > 2)
            {
                // The actual pipe count is formatted into the message, for example 3 when three
                // pipes are selected.
                return string.Format(Messages.JoinOpenEnds_MoreThanTwoPipes, selectedPipes.Count);
            }

            Pipe firstPipe = selectedPipes[0];
            Pipe secondPipe = selectedPipes[1];

            // Each pipe must have exactly one unconnected End connector, so a pipe free at both
            // ends or connected at both ends fails.
            bool firstHasOneOpenEnd = HasOneOpenEnd(firstPipe);
            bool secondHasOneOpenEnd = HasOneOpenEnd(secondPipe);
            if (!firstHasOneOpenEnd || !secondHasOneOpenEnd)
            {
                return Messages.JoinOpenEnds_NoOpenEnds;
            }


            MEPSystem firstSystem = firstPipe.MEPSystem;
            MEPSystem secondSystem = secondPipe.MEPSystem;
            // A pipe outside any MEP system has a null MEPSystem, and the type lookups below need
            // one.
            if (firstSystem == null || secondSystem == null)
            {
                return Messages.JoinOpenEnds_BothMustBelongSystems;
            }

            // The classification comes from the system's type element, cast to PipingSystemType.
            MEPSystemClassification firstClassification = ((PipingSystemType)currentDocument.GetElement(firstSystem.GetTypeId())).SystemClassification;
            MEPSystemClassification secondClassification = ((PipingSystemType)currentDocument.GetElement(secondSystem.GetTypeId())).SystemClassification;
            // Either order passes: supply then return, or return then supply. Two supplies, two
            // returns or any other classification fall through to the pair message.
            if ((firstClassification == MEPSystemClassification.SupplyHydronic && secondClassification == MEPSystemClassification.ReturnHydronic) ||
                (firstClassification == MEPSystemClassification.ReturnHydronic && secondClassification == MEPSystemClassification.SupplyHydronic))
            {
                return null;
            }

            return Messages.JoinOpenEnds_MustBeSupplyAndReturnPair;

            // Counts only connectors of type End that are not connected; connectors of other types
            // are not counted.
            static bool HasOneOpenEnd(MEPCurve curve) =>
                curve.ConnectorManager.Connectors
                    .Cast<Connector>()
                    .Count(conn => conn.ConnectorType == ConnectorType.End && !conn.IsConnected) == 1;
        }
    }
}
