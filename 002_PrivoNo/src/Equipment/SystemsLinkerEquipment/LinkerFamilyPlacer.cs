/*
 * Places the generated joiner family in the pipes' project and connects it to both pipes. One
 * transaction puts an instance of the family's first type at the first pipe's open end. A second
 * transaction then matches each pipe's open-end connector to the instance connector at the same
 * point and connects them.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace PrivoNo.Equipment.SystemsLinkerEquipment
{
    public class LinkerFamilyPlacer
    {
        private readonly Pipe _firstPipe;
        private readonly Pipe _secondPipe;
        private readonly Document _document;
        public LinkerFamilyPlacer(Pipe firstPipe, Pipe secondPipe)
        {
            _firstPipe = firstPipe;
            _secondPipe = secondPipe;
            _document = firstPipe.Document;
        }

        public void PlaceLinkerFamily(Family family)
        {
            // Only the family's first type is used, and a lookup that yields no FamilySymbol
            // raises the exception below.
            var familySymbolId = family.GetFamilySymbolIds().FirstOrDefault();
            var loadedFamilySymbol = family.Document.GetElement(familySymbolId) as FamilySymbol;
            if (loadedFamilySymbol == null)
            {
                throw new InvalidOperationException("Не удалось получить тип семейства");
            }

            var firstGeometryData = PipeDataHelper.GetPipeOpenConnectorGeometry(_firstPipe);
            var firstPointPosition = firstGeometryData.ConnectorOrigin;

            FamilyInstance placedJoiner;
            using (Transaction t = new Transaction(_document, "Place joiner family"))
            {
                t.Start();
                // A type must be active before instances of it can be created.
                loadedFamilySymbol.Activate();
                placedJoiner =
                    _document.Create.NewFamilyInstance(firstPointPosition, loadedFamilySymbol, StructuralType.NonStructural);
                t.Commit();
            }

            // Connecting happens after the placement commit, which regenerates the document so the
            // instance's connector origins reflect its position.
            using (Transaction t = new Transaction(_document, "Connect joiner family"))
            {
                t.Start();
                ConnectPipeToJoiner(_firstPipe, placedJoiner);
                ConnectPipeToJoiner(_secondPipe, placedJoiner);
                
                t.Commit();
            }
        }

        /// <summary>
        /// Connectors are matched by position with IsAlmostEqualTo's default tolerance, and First
        /// throws if no joiner connector lies at the pipe end. The pipe's open connector is read
        /// before ConnectTo because afterwards it no longer counts as open.
        /// </summary>
        private static void ConnectPipeToJoiner(Pipe pipe, FamilyInstance joinerInstance)
        {
            var pipeConnector = PipeDataHelper.GetPipeOpenConnector(pipe);
            var joinerInstanceConnector = joinerInstance.MEPModel.ConnectorManager.Connectors.Cast<Connector>()
                .First(c => c.Origin.IsAlmostEqualTo(pipeConnector.Origin));

            joinerInstanceConnector.ConnectTo(pipeConnector);
        }
    }
}
