/*
 * Tests the equipment imports: a single vendor family loaded from an XML description and a base64
 * file, the parsers behind the mass import, the AHU family build from JSON, and the joiner family
 * `JoinOpenEndsCommand` builds between two open pipe ends. `EquipmentFiles` prepares the template
 * and vendor files, and the host's `PlacementPoints` queue supplies the click each placement waits
 * for. The checks read back placed instances, their types and the edited family documents.
 */
using System.Globalization;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Newtonsoft.Json.Linq;
using PrivoNo.Equipment;
using PrivoNo.Equipment.SystemsLinkerEquipment;
using PrivoNo.Interface.Commands.Heating.Equipment;

namespace PrivoNo.Tests
{
    public class EquipmentImportTests
    {
        /// <summary>
        /// Describes a Fan of subtype X with `Cid` 42 and three parameters: model text "M-200", a
        /// 120 pressure loss, and "Flow factor" 2.5 with `F` set to 1, which the import test
        /// expects to see as a family formula.
        /// </summary>
        static string Xml(string typeName) => $@"<Root>
  <Equipment><Type>Fan</Type><Subtype>X</Subtype><Name>{typeName}</Name><WithTypes>1</WithTypes><Cid>42</Cid></Equipment>
  <Parameters>
    <P><N>HCP_EQUIPMENT_MODEL</N><T>text</T><V>M-200</V><F>0</F><C>HCP_EQUIPMENT_MODEL</C></P>
    <P><N>HCP_EQUIPMENT_PRESSURE_LOSS</N><T>pressure</T><V>120</V><F>0</F><C></C></P>
    <P><N>Flow factor</N><T>double</T><V>2.5</V><F>1</F><C></C></P>
  </Parameters>
</Root>";

        static List<FamilyInstance> Instances(Document doc) => new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().ToList();

        /// <summary>
        /// Parameters store pressure in internal units; converting to pascals lets tests compare
        /// against the 120 from the XML.
        /// </summary>
        static double Pa(Element e) => UnitUtils.ConvertFromInternalUnits(e.LookupParameter(Resources.Parameters.HCP_EQUIPMENT_PRESSURE_LOSS).AsDouble(), UnitTypeId.Pascals);

        [Fact]
        public void EquipmentImportLoadsTheNamedTypeWithItsParametersAndPlacesIt()
        {
            Document doc = Host.NewProject();
            // The import places its instance at the next queued point.
            Host.UIApp.ActiveUIDocument.PlacementPoints.Enqueue(new XYZ(1, 2, 0));
            // The file holds types "A-200" and "A-100", with "A-100" current, so loading "A-200"
            // shows the import picks the named type and not the current one.
            string rfa = EquipmentFiles.VendorFamily(fm => fm.AddParameter("Flow factor", GroupTypeId.Data, SpecTypeId.Number, false), "A-200", "A-100");

            new EquipmentImporter().Import(Host.UIApp, Xml("A-200"), rfa);

            var placed = Assert.Single(Instances(doc));
            // The family name joins the XML's `Type` and `Subtype`: "Fan X".
            Assert.Equal("Fan X", placed.Symbol.FamilyName);
            Assert.Equal("A-200", placed.Symbol.Name);
            Assert.Equal("M-200", placed.LookupParameter(Resources.Parameters.HCP_EQUIPMENT_MODEL).AsString());
            // Compared to 9 decimal places, since the value comes back through a unit conversion.
            Assert.Equal(120, Pa(placed), 9);
            FamilyManager fm = doc.EditFamily(placed.Symbol.Family).FamilyManager;
            Assert.Equal("2.5", fm.get_Parameter("Flow factor").Formula);
            Assert.Equal("42", fm.get_Parameter(Resources.Parameters.HCP_COMPANYID).Formula);

            // A type the file does not contain fails with the no-type message, which names "Z-9".
            var error = Assert.Throws<Exception>(() => new EquipmentImporter().Import(Host.UIApp, Xml("Z-9"), rfa));
            Assert.Equal(string.Format(Resources.UnknownErrors.NoTypeInFamilyFile, "Z-9"), error.Message);
        }

        /// <summary>
        /// The mass import (Import(uiapp, json)) names the WinForms ProgressBar and can't run here;
        /// its parsers decide how each instance is placed and what it carries.
        /// </summary>
        [Fact]
        public void MassImportParsesPointPlacementCountPlacementAndCommonData()
        {
            _ = Host.UIApp;
            var importer = new EquipmentImporter();
            // Builds a parameters array with a single pressure-loss entry, passing the value as
            // text.
            object Loss(int pa) => new[] { new { code = "HCP_EQUIPMENT_PRESSURE_LOSS", value = pa.ToString() } };
            // Gives both `spaceId` and `spaceUniqueId` to show which one wins; the location is in
            // metres.
            var atPoint = importer.ParseEquipmentInstanceData(JObject.FromObject(new
            {
                model = "M-1", spaceId = "room", spaceUniqueId = "other", marginFloor = 0.3, rotation = 0.5,
                location = new { x = 1, y = 2, z = 0 }, parameters = Loss(50)
            }));
            // No location but a count, so the instance is placed by count and `Location` stays
            // null.
            var byCount = importer.ParseEquipmentInstanceData(JObject.FromObject(new { model = "M-2", spaceUniqueId = "space", count = 2, parameters = Loss(90) }));
            var common = importer.ParseEquipmentCommonData(JObject.FromObject(new
            {
                series = "Unit", subseries = "A", cid = "7", familyWithDefinedTypes = false,
                commonParameters = new[] { new { code = "HCP_EQUIPMENT_SERIES", value = "S1" } }
            }));

            // `SpaceUniqueId` comes from `spaceId` ("room"), not from `spaceUniqueId` ("other").
            Assert.Equal(("M-1", "room", 0.3, 0.5), (atPoint.Name, atPoint.SpaceUniqueId, atPoint.MarginFloor, atPoint.Rotation));
            // Metres are converted to internal units, so (1, 2, 0) m must match its converted
            // point.
            Assert.True(atPoint.Location.IsAlmostEqualTo(new XYZ(UnitUtils.ConvertToInternalUnits(1, UnitTypeId.Meters), UnitUtils.ConvertToInternalUnits(2, UnitTypeId.Meters), 0)));
            Assert.Equal(50, atPoint.InstanceParameters.Single().Value.AsDouble, 9);
            Assert.Equal(("space", 2, (XYZ)null), (byCount.SpaceUniqueId, byCount.Count, byCount.Location));
            // `series`, `subseries` and `cid` map to `Type`, `Subtype` and `Companyid`.
            Assert.Equal(("Unit", "A", "7", false), (common.Type, common.Subtype, common.Companyid, common.FamilyWithTypes));
            Assert.Equal("S1", common.FamilyParameters.Single().Value.AsText);

            // The package writes decimals with a dot, as numbers or as text, whatever culture Revit runs under.
            var culture = CultureInfo.CurrentCulture;
            try
            {
                // German culture writes decimals with a comma, so text like '1.5' would misparse
                // if read under the current culture.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                var fractional = importer.ParseEquipmentInstanceData(JObject.Parse(
                    "{ 'model': 'M-3', 'spaceId': 'room', 'rotation': '1.5', 'location': { 'x': 0.25, 'y': '2.5', 'z': 0 }, 'parameters': [] }"));
                Assert.Equal(1.5, fractional.Rotation);
                Assert.True(fractional.Location.IsAlmostEqualTo(new XYZ(UnitUtils.ConvertToInternalUnits(0.25, UnitTypeId.Meters), UnitUtils.ConvertToInternalUnits(2.5, UnitTypeId.Meters), 0)));
            }
            finally
            {
                // Restores the culture so later tests on this thread are not affected.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AhuImportBuildsAFamilyWithABoxPerSectionAConnectorAtEachConnectorsPositionAndOneTypeWithTheUnitsParameters()
        {
            EquipmentFiles.LayDownTemplate();
            Document doc = Host.NewProject();
            // The unit is placed at (5, 5, 0) in feet; connector positions below are offsets from
            // it.
            Host.UIApp.ActiveUIDocument.PlacementPoints.Enqueue(new XYZ(5, 5, 0));
            // Two sections of 1000 and 1500 mm make the unit 2500 mm long. There are three
            // connectors: supply on the −X end, exhaust on the +X end at x = 2500, and a supply on
            // top at z = 800 facing +Z.
            string ahu = @"{ 'name': 'AHU-1', 'series': 'S', 'phase': 3, 'supplyAirFlow': 5000, 'drawBase': false,
                'sections': [ { 'positionX': 0, 'length': 1000, 'width': 900, 'height': 800 },
                              { 'positionX': 1000, 'length': 1500, 'width': 900, 'height': 800 } ],
                'connectors': [ { 'type': 'supply', 'positionY': 450, 'positionZ': 400, 'width': 500, 'height': 400, 'normalX': -1 },
                                { 'type': 'exhaust', 'positionX': 2500, 'positionY': 450, 'positionZ': 400, 'width': 500, 'height': 400, 'normalX': 1 },
                                { 'type': 'supply', 'positionX': 500, 'positionY': 200, 'positionZ': 800, 'width': 200, 'height': 200, 'normalZ': 1 } ] }";

            new PrivoNoAHU().runPlugin(Host.UIApp, 7, ahu);

            var unit = Assert.Single(Instances(doc));
            Assert.Equal("AHU-1", unit.Symbol.Name);
            // The built family carries only the one type named after the unit.
            Assert.Single(unit.Symbol.Family.GetFamilySymbolIds());
            // A box per section and a plate under each connector.
            Assert.Equal(2 + 3, new FilteredElementCollector(doc.EditFamily(unit.Symbol.Family)).OfClass(typeof(Extrusion)).Count());
            Assert.Equal("S", unit.Symbol.LookupParameter("series").AsString());
            Assert.Equal(3, unit.Symbol.LookupParameter("phase").AsInteger());
            Assert.Equal(5000, unit.Symbol.LookupParameter("supplyAirFlow").AsDouble());
            var connectors = unit.MEPModel.ConnectorManager.Connectors.ToList();
            // Connectors keep the JSON order, with 'supply' and 'exhaust' mapping to supply and
            // exhaust air.
            Assert.Equal(new[] { DuctSystemType.SupplyAir, DuctSystemType.ExhaustAir, DuctSystemType.SupplyAir }, connectors.Select(c => c.DuctSystemType));
            Assert.True(connectors[0].CoordinateSystem.BasisZ.IsAlmostEqualTo(-XYZ.BasisX));
            // Millimetres divide by 304.8 to give feet, so the exhaust sits 2500/304.8 ≈ 8.20 ft
            // along X from the placement point.
            Assert.True(connectors[1].Origin.IsAlmostEqualTo(new XYZ(5, 5, 0) + new XYZ(2500, 450, 400) / 304.8));
            Assert.Equal(500 / 304.8, connectors[1].Width, 9);
            // Off the centre of the face it sits on.
            Assert.True(connectors[2].Origin.IsAlmostEqualTo(new XYZ(5, 5, 0) + new XYZ(500, 200, 800) / 304.8));
            Assert.True(connectors[2].CoordinateSystem.BasisZ.IsAlmostEqualTo(XYZ.BasisZ));
        }

        static Pipe OpenEndedPipe(Document doc, double y, MEPSystemClassification classification)
        {
            // Each pipe runs from x = 0 to 10 at the given y with a 0.1 ft diameter, in its own
            // system of the given classification.
            var pipe = new Pipe(doc, new XYZ(0, y, 0), new XYZ(10, y, 0)) { Diameter = 0.1 };
            var system = PipingSystem.Create(doc, new PipingSystemType(doc) { SystemClassification = classification }.Id, classification.ToString());
            system.SystemType = (PipeSystemType)classification;
            system.AddElement(pipe, pipe.ConnectorManager.Connectors.ToArray());
            // The start connector is joined to a stub pipe from x = −1 to 0, so only the end at x
            // = 10 stays open.
            pipe.ConnectorManager.Connectors.First().ConnectTo(new Pipe(doc, new XYZ(-1, y, 0), new XYZ(0, y, 0)).ConnectorManager.Connectors.Last());
            return pipe;
        }

        static Result JoinOpenEnds(params Pipe[] pipes)
        {
            // The command works on the current selection, so the pipes are selected before it
            // runs.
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

            // A supply and a return open end can be joined.
            Assert.Equal(Result.Succeeded, JoinOpenEnds(supply, ret));

            var joiner = Assert.Single(Instances(doc));
            Assert.Equal("joiner_1", joiner.Symbol.FamilyName);
            foreach (var pipe in new[] { supply, ret })
                Assert.Same(joiner, Assert.Single(pipe.ConnectorManager.Connectors.Last().AllRefs).Owner);
            Assert.Equal(new[] { PipeSystemType.SupplyHydronic, PipeSystemType.ReturnHydronic },
                joiner.MEPModel.ConnectorManager.Connectors.Select(c => c.PipeSystemType));
            Document family = doc.EditFamily(joiner.Symbol.Family);
            var elements = new FilteredElementCollector(family).OfClass(typeof(ConnectorElement)).Cast<ConnectorElement>().ToList();
            // Inside the family, the first connector element is linked to the second.
            Assert.Equal(elements[1].Id, elements[0].GetLinkedConnectorElement());
            Assert.Contains(nameof(EquipmentTypes.ET_HEATING_HEATING_TERMINAL), family.FamilyManager.get_Parameter(Resources.Parameters.HCP_EQUIPMENT_TYPE).Formula);

            var otherSupply = OpenEndedPipe(doc, 2, MEPSystemClassification.SupplyHydronic);
            var otherSupply2 = OpenEndedPipe(doc, 3, MEPSystemClassification.SupplyHydronic);
            // Two supply ends are refused, and no second joiner appears.
            Assert.Equal(Result.Cancelled, JoinOpenEnds(otherSupply, otherSupply2));
            Assert.Single(Instances(doc));

            // A pipe in no piping system fails the geometry; the opened template is closed all the same.
            var bare = new Pipe(doc, new XYZ(0, 4, 0), new XYZ(10, 4, 0)) { Diameter = 0.1 };
            // Like `OpenEndedPipe` but with no piping system, so only its far end stays open.
            bare.ConnectorManager.Connectors.First().ConnectTo(new Pipe(doc, new XYZ(-1, 4, 0), new XYZ(0, 4, 0)).ConnectorManager.Connectors.Last());
            var creator = new LinkerFamilyCreator(otherSupply, bare, Host.UIApp);
            Assert.ThrowsAny<Exception>(() => creator.CreateLinkerFamily(2));
            // The private `_familyDoc` is read by reflection to check that the template opened for
            // the failed build was closed despite the exception.
            Assert.True(((Document)typeof(LinkerFamilyCreator).GetField("_familyDoc", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(creator)).IsClosed);
        }
    }
}
