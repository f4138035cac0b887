using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Newtonsoft.Json.Linq;
using PrivoNo.Equipment;
using PrivoNo.Interface.Commands.Heating.Equipment;

namespace PrivoNo.Tests
{
    public class EquipmentImportTests
    {
        static string Xml(string typeName) => $@"<Root>
  <Equipment><Type>Fan</Type><Subtype>X</Subtype><Name>{typeName}</Name><WithTypes>1</WithTypes><Cid>42</Cid></Equipment>
  <Parameters>
    <P><N>HCP_EQUIPMENT_MODEL</N><T>text</T><V>M-200</V><F>0</F><C>HCP_EQUIPMENT_MODEL</C></P>
    <P><N>HCP_EQUIPMENT_PRESSURE_LOSS</N><T>pressure</T><V>120</V><F>0</F><C></C></P>
    <P><N>Flow factor</N><T>double</T><V>2.5</V><F>1</F><C></C></P>
  </Parameters>
</Root>";

        static List<FamilyInstance> Instances(Document doc) => new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().ToList();

        static double Pa(Element e) => UnitUtils.ConvertFromInternalUnits(e.LookupParameter(Resources.Parameters.HCP_EQUIPMENT_PRESSURE_LOSS).AsDouble(), UnitTypeId.Pascals);

        [Fact]
        public void EquipmentImportLoadsTheNamedTypeWithItsParametersAndPlacesIt()
        {
            Document doc = Host.NewProject();
            Host.UIApp.ActiveUIDocument.PlacementPoints.Enqueue(new XYZ(1, 2, 0));
            string rfa = EquipmentFiles.VendorFamily(fm => fm.AddParameter("Flow factor", GroupTypeId.Data, SpecTypeId.Number, false), "A-200", "A-100");

            new EquipmentImporter().Import(Host.UIApp, Xml("A-200"), rfa);

            var placed = Assert.Single(Instances(doc));
            Assert.Equal("Fan X", placed.Symbol.FamilyName);
            Assert.Equal("A-200", placed.Symbol.Name);
            Assert.Equal("M-200", placed.LookupParameter(Resources.Parameters.HCP_EQUIPMENT_MODEL).AsString());
            Assert.Equal(120, Pa(placed), 9);
            FamilyManager fm = doc.EditFamily(placed.Symbol.Family).FamilyManager;
            Assert.Equal("2.5", fm.get_Parameter("Flow factor").Formula);
            Assert.Equal("42", fm.get_Parameter(Resources.Parameters.HCP_COMPANYID).Formula);

            var error = Assert.Throws<Exception>(() => new EquipmentImporter().Import(Host.UIApp, Xml("Z-9"), rfa));
            Assert.Equal(string.Format(Resources.UnknownErrors.NoTypeInFamilyFile, "Z-9"), error.Message);
        }

        [Fact]
        public void MassImportPlacesInstancesByPointInARoomAndByCountAroundASpace()
        {
            Document doc = Host.NewProject();
            var l1 = new Level(doc, "L1", 0);
            var l2 = new Level(doc, "L2", 10);
            var room = new Room(doc, l1, new XYZ(0, 0, 0), new XYZ(20, 20, 10));
            var space = new Space(doc, l2, new XYZ(0, 30, 10), new XYZ(20, 50, 20));
            object Loss(int pa) => new[] { new { code = "HCP_EQUIPMENT_PRESSURE_LOSS", value = pa.ToString() } };
            var json = JObject.FromObject(new { result = new[] { new {
                file = EquipmentFiles.VendorFamily(null, "base"), series = "Unit", subseries = "", cid = "7", familyWithDefinedTypes = false,
                commonParameters = new[] { new { code = "HCP_EQUIPMENT_SERIES", value = "S1" } },
                instances = new object[] {
                    new { model = "M-1", spaceId = room.UniqueId, marginFloor = 0.3, rotation = 0.5, location = new { x = 1, y = 2, z = 0 }, parameters = Loss(50) },
                    new { model = "M-1", spaceId = room.UniqueId, rotation = 1.0, location = new { x = 3, y = 2, z = 0 }, parameters = Loss(70) },
                    new { model = "M-2", spaceUniqueId = space.UniqueId, count = 2, parameters = Loss(90) } } } } });

            MassImportSteps.Import(new EquipmentImporter(), Host.UIApp, json);

            double M(double m) => UnitUtils.ConvertToInternalUnits(m, UnitTypeId.Meters);
            var placed = Instances(doc);
            Assert.Equal(new[] { "M-1", "M-1", "M-2", "M-2" }, placed.Select(p => p.Symbol.Name));
            Assert.Equal(new[] { 50.0, 70, 90, 90 }, placed.Select(p => Math.Round(Pa(p), 9)));
            Assert.Equal(new[] { l1.Id, l1.Id, l2.Id, l2.Id }, placed.Select(p => p.LevelId));
            var points = placed.Select(p => (LocationPoint)p.Location).ToList();
            Assert.True(points[0].Point.IsAlmostEqualTo(new XYZ(M(1), M(2), M(0.3))));
            Assert.Equal(0.5 + Math.PI, points[0].Rotation, 9);
            Assert.True(points[1].Point.IsAlmostEqualTo(new XYZ(M(3), M(2), 0)));
            Assert.True(points[2].Point.IsAlmostEqualTo(new XYZ(10 + M(0.5), 40, M(0.5))));
            Assert.True(points[3].Point.IsAlmostEqualTo(new XYZ(10 - M(0.5), 40, M(0.5))));
            FamilyManager fm = doc.EditFamily(placed[0].Symbol.Family).FamilyManager;
            Assert.Equal("7", fm.get_Parameter(Resources.Parameters.HCP_COMPANYID).Formula);
            Assert.Contains("S1", fm.get_Parameter(Resources.Parameters.HCP_EQUIPMENT_SERIES).Formula);
        }

        [Fact]
        public void AhuImportBuildsAFamilyWithABoxPerSectionAConnectorPerConnectorAndTheUnitsParameters()
        {
            EquipmentFiles.LayDownTemplate();
            Document doc = Host.NewProject();
            Host.UIApp.ActiveUIDocument.PlacementPoints.Enqueue(new XYZ(5, 5, 0));
            string ahu = @"{ 'name': 'AHU-1', 'series': 'S', 'phase': 3, 'supplyAirFlow': 5000, 'drawBase': false,
                'sections': [ { 'positionX': 0, 'length': 1000, 'width': 900, 'height': 800 },
                              { 'positionX': 1000, 'length': 1500, 'width': 900, 'height': 800 } ],
                'connectors': [ { 'type': 'supply', 'positionY': 450, 'positionZ': 400, 'width': 500, 'height': 400, 'normalX': -1 },
                                { 'type': 'exhaust', 'positionX': 2500, 'positionY': 450, 'positionZ': 400, 'width': 500, 'height': 400, 'normalX': 1 } ] }";

            new PrivoNoAHU().runPlugin(Host.UIApp, 7, ahu);

            var unit = Assert.Single(Instances(doc));
            Assert.Equal("AHU-1", unit.Symbol.Name);
            Assert.Equal(2, new FilteredElementCollector(doc.EditFamily(unit.Symbol.Family)).OfClass(typeof(Extrusion)).Count());
            Assert.Equal("S", unit.Symbol.LookupParameter("series").AsString());
            Assert.Equal(3, unit.Symbol.LookupParameter("phase").AsInteger());
            Assert.Equal(5000, unit.Symbol.LookupParameter("supplyAirFlow").AsDouble());
            var connectors = unit.MEPModel.ConnectorManager.Connectors.ToList();
            Assert.Equal(new[] { DuctSystemType.SupplyAir, DuctSystemType.ExhaustAir }, connectors.Select(c => c.DuctSystemType));
            Assert.True(connectors[0].CoordinateSystem.BasisZ.IsAlmostEqualTo(-XYZ.BasisX));
            Assert.True(connectors[1].Origin.IsAlmostEqualTo(new XYZ(5, 5, 0) + new XYZ(2500, 450, 400) / 304.8));
            Assert.Equal(500 / 304.8, connectors[1].Width, 9);
        }

        static Pipe OpenEndedPipe(Document doc, double y, MEPSystemClassification classification)
        {
            var pipe = new Pipe(doc, new XYZ(0, y, 0), new XYZ(10, y, 0)) { Diameter = 0.1 };
            var system = PipingSystem.Create(doc, new PipingSystemType(doc) { SystemClassification = classification }.Id, classification.ToString());
            system.SystemType = (PipeSystemType)classification;
            system.AddElement(pipe, pipe.ConnectorManager.Connectors.ToArray());
            pipe.ConnectorManager.Connectors.First().ConnectTo(new Pipe(doc, new XYZ(-1, y, 0), new XYZ(0, y, 0)).ConnectorManager.Connectors.Last());
            return pipe;
        }

        static Result JoinOpenEnds(params Pipe[] pipes)
        {
            Host.UIApp.ActiveUIDocument.Selection.SetElementIds(pipes.Select(p => p.Id).ToList());
            string message = "";
            return new JoinOpenEndsCommand().Execute(new ExternalCommandData(Host.UIApp), ref message, new ElementSet());
        }

        [Fact]
        public void JoinOpenEndsCreatesPlacesAndConnectsAJoinerFamilyToBothOpenEnds()
        {
            EquipmentFiles.LayDownTemplate();
            Document doc = Host.NewProject();
            var supply = OpenEndedPipe(doc, 0, MEPSystemClassification.SupplyHydronic);
            var ret = OpenEndedPipe(doc, 1, MEPSystemClassification.ReturnHydronic);

            Assert.Equal(Result.Succeeded, JoinOpenEnds(supply, ret));

            var joiner = Assert.Single(Instances(doc));
            Assert.Equal("joiner_1", joiner.Symbol.FamilyName);
            foreach (var pipe in new[] { supply, ret })
                Assert.Same(joiner, Assert.Single(pipe.ConnectorManager.Connectors.Last().AllRefs).Owner);
            Assert.Equal(new[] { PipeSystemType.SupplyHydronic, PipeSystemType.ReturnHydronic },
                joiner.MEPModel.ConnectorManager.Connectors.Select(c => c.PipeSystemType));
            Document family = doc.EditFamily(joiner.Symbol.Family);
            var elements = new FilteredElementCollector(family).OfClass(typeof(ConnectorElement)).Cast<ConnectorElement>().ToList();
            Assert.Equal(elements[1].Id, elements[0].GetLinkedConnectorElement());
            Assert.Contains(nameof(EquipmentTypes.ET_HEATING_HEATING_TERMINAL), family.FamilyManager.get_Parameter(Resources.Parameters.HCP_EQUIPMENT_TYPE).Formula);

            var otherSupply = OpenEndedPipe(doc, 2, MEPSystemClassification.SupplyHydronic);
            var otherSupply2 = OpenEndedPipe(doc, 3, MEPSystemClassification.SupplyHydronic);
            Assert.Equal(Result.Cancelled, JoinOpenEnds(otherSupply, otherSupply2));
            Assert.Single(Instances(doc));
        }
    }
}
