/*
 * These tests run the add-in's hydronic export and result write-back against models built by
 * PipingModel. HydronicSystemData, a subclass of HydronicSystem, runs the export steps in a fixed
 * order and returns the calculator's data as a parsed JObject. A second method writes a hand-built
 * result back through the add-in's element wrappers, across three transactions. The tests check
 * the exported topology, pipe-type limits, terminals, valves, collector and fluid table. They also
 * check that an open base-equipment connector aborts the export with a known error, and that a
 * valve with a port outside the supply is exported as a simple accessory. Finally they check that
 * saved results, the radiator recalculation payload and an applied radiator answer reach the
 * elements.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Newtonsoft.Json.Linq;
using PrivoNo.DataModels;
using PrivoNo.DB;
using PrivoNo.DB.EngineeringSystems.Hydronic;
using PrivoNo.EngineeringSystems;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.EngineeringSystems.Enums;
using PrivoNo.Library.Exceptions;
using PrivoNo.Resources;
using PrivoNo.Utils;
using static PrivoNo.Parameters.CloudParameters;
using HydronicPipe = PrivoNo.DB.EngineeringSystems.Hydronic.Pipe;
using static PrivoNo.Tests.PipingModel;

namespace PrivoNo.Tests
{
    /// <summary>
    /// Stands in for EngineeringSystem.GetSystemJSONData (which names the WinForms ProgressBar):
    /// the same steps in the same order.
    /// </summary>
    internal class HydronicSystemData : HydronicSystem
    {
        /// <summary>
        /// The calculation type is fixed for every instance, while SystemType is chosen per test;
        /// the fan-coil case is expected to switch the exported terminal power from HeatingPower to
        /// CoolingPower.
        /// </summary>
        public HydronicSystemData(UIApplication app, HydronicSystemType type) : base(app, CalculationType.CALCULATE_DIMENSIONS_NO_BALANCING) { SystemType = type; }

        /// <summary>
        /// Picking comes first and relies on the pick that PipingModel queued, so a model must be
        /// built before this is called. The calculator is initialised before any parameters or the
        /// system name are handed to it. The final string is parsed, so a string that is not a JSON
        /// object throws from JObject.Parse.
        /// </summary>
        public JObject GetSystemJSONDataSteps()
        {
            GetSystemsByPicking();
            InitCalculator();
            AddSystemCommonParameters();
            _calculator.SetSystemName(GetSystemName());
            FillHydronicSettings();
            CollectInsulations();
            AddElementsRecursively();
            return JObject.Parse(_calculator.GetSystemData());
        }

        /// <summary>
        /// Stands in for SaveCalculationResult: its transactions in order, with the steps of
        /// SaveCalculationResultInternal for the kinds this result holds (unions, pipes, valves,
        /// terminals, unknown simple accessories, collector valves per collector) and of
        /// RestoreUnionTypes.
        /// </summary>
        public void SaveCalculationResultSteps(JObject result, string calcId)
        {
            // The calculation id is committed in its own transaction before any result is written;
            // the save test expects it on both the supply and the return system.
            using (var t = new Transaction(RevitDocument, "id")) { t.Start(); SaveCalculationID(calcId); t.Commit(); }
            // Unions are kept here so that the last transaction can reconnect them once every
            // other result is written.
            var unions = new List<UnionFitting>();
            using (var t = new Transaction(RevitDocument, "result"))
            {
                t.Start();
                // Each union is disconnected before its result is set, and is reconnected only
                // after this transaction commits; the save test checks that both of its ends are
                // joined again.
                foreach (dynamic union in result["UnionFittings"])
                {
                    var element = new UnionFitting(RevitDocument.GetElement(new ElementId((int)union.ID)), this);
                    element.DisconnectElement();
                    element.SetCalculationResult(union, CheckElementSizeIsFixed(element));
                    unions.Add(element);
                }
                // Pipe results arrive under the "Ducts" key and are wrapped in the add-in's
                // hydronic Pipe, aliased as HydronicPipe so it does not clash with Revit's Pipe.
                foreach (dynamic pipe in result["Ducts"])
                {
                    var element = new HydronicPipe(RevitDocument.GetElement(new ElementId((int)pipe.ID)), this);
                    element.SetCalculationResult(pipe, CheckElementSizeIsFixed(element));
                }
                var collectorValves = new List<CalculatedHydraulicValveDto>();
                foreach (dynamic valve in result["Valves"])
                {
                    // The existence check runs before the cast, so a valve entry with no
                    // IsCollectorPart key is written as an ordinary valve.
                    if (DynamicTypeUtils.PropertyExists(valve, "IsCollectorPart") && (bool)valve.IsCollectorPart)
                    {
                        // Collector valves carry a synthetic negative ID (-1 and -2 in the save
                        // test), so they are only gathered here and written later per collector.
                        collectorValves.Add(new CalculatedHydraulicValveDto(valve));
                        continue;
                    }
                    var element = new Valve(RevitDocument.GetElement(new ElementId((int)valve.ID)), this);
                    element.SetCalculationResult(valve, CheckElementSizeIsFixed(element));
                }
                // Terminals are always passed true where the other kinds pass their fixed-size
                // check.
                foreach (dynamic item in result["Terminals"])
                    new Terminal(RevitDocument.GetElement(new ElementId((int)item.ID)), this).SetCalculationResult(item, true);
                foreach (dynamic item in result["UnknownSimpleAccessory"])
                {
                    // The accessory's own ID is synthetic (-3 in the test), so the element is
                    // looked up through its original id instead.
                    var element = new UnknownSimpleAccessory(RevitDocument.GetElement(new ElementId(GetOriginalID(item))), this);
                    element.SetCalculationResult(item, CheckElementSizeIsFixed(element));
                }
                // Grouping by OriginalID gives each collector all of its valves in one call; in
                // the save test both collector valves share one collector, which makes one group
                // of two.
                foreach (var g in collectorValves.GroupBy(v => v.OriginalID))
                    new HeatingCollector(RevitDocument.GetElement(new ElementId(g.Key)), this).SetCalculationResult(g.ToArray());
                t.Commit();
            }
            // Reconnection is its own transaction, after the result transaction has committed.
            using (var t = new Transaction(RevitDocument, "reconnect")) { t.Start(); unions.ForEach(u => u.ReconnectElement()); t.Commit(); }
        }
    }

    public class HydronicTests
    {
        /// <summary>
        /// Single throws when no entry, or more than one entry, has the element's integer id, so
        /// each lookup also asserts uniqueness.
        /// </summary>
        static JObject ById(JToken list, Element element) => list.Children<JObject>().Single(o => (int)o["ID"] == element.Id.IntegerValue);
        /// <summary>
        /// ElementId.ToString gives the id as a string, which is the form the JSON values are
        /// compared in.
        /// </summary>
        static string Id(Element element) => element.Id.ToString();

        /// <summary>
        /// The test runs once with radiators on a heating system and once with fan coils on a
        /// chiller system.
        /// </summary>
        [Theory, InlineData(false), InlineData(true)]
        public void SystemJsonHoldsTheModelsElementsAndFluid(bool fanCoils)
        {
            var m = Hydronic(fanCoils);
            // Heating.Calculations.OpenSettingsPanel: a velocity and pressure-drop limit up to DN20
            // for every pipe type, saved in ProjectInfo and read back by the calculation.
            var settings = new CommonSettingsModel(m.Doc);
            // The limit row is saved before the export, so the calculation reads it back from
            // ProjectInfo.
            settings.AddRow(new RowSettingsModel(20, 1.2, 150));
            settings.Save();
            var json = new HydronicSystemData(Host.UIApp, fanCoils ? HydronicSystemType.CHILLER_FANCOIL : HydronicSystemType.HEATING).GetSystemJSONDataSteps();

            // The union sits on the boiler: its open-to-source end is the source slot.
            Assert.Equal(Id(m.Union), (string)json["Source"]["OutputElementID"]);
            Assert.Equal(Id(m.P1), (string)ById(json["UnionFittings"], m.Union)["OutputElementID"]);
            var p1 = ById(json["Lines"], m.P1);
            Assert.Equal(new[] { Id(m.Union), Id(m.Tee), Id(m.PipeType), Id(m.Supply), Id(m.Tee) },
                new[] { (string)p1["MainEnd1"], (string)p1["MainEnd2"], (string)p1["TypeID"], (string)p1["SystemId"], (string)p1["Outputs"].Single()["ID"] });
            // P1 was created at the default 20 mm, which is exported in metres as 0.02.
            Assert.Equal(0.02, double.Parse((string)p1["Dimensions"]["d_nominal"]), 9);
            // The 8 lines are P1 to P8, and the count includes the flex pipe P7.
            Assert.Equal(8, ((JArray)json["Lines"]).Count);
            JToken Series(Element type) => json["LineTypes"].Single(t => (string)t["ID"] == Id(type))["Series"].Single();
            // The value 58 is the thermal conductivity, in W/(m·K), that PipingModel gives the
            // steel material's thermal asset.
            Assert.Equal("58", (string)Series(m.PipeType)["ThermalConductivity"]);
            var sizes = Series(m.PipeType)["Sizes"];
            // The segment has DN15, DN20 and DN25, so the row up to 20 mm gives limits to the
            // first two sizes and none to DN25.
            Assert.Equal(new[] { "1.2", "1.2", null }, sizes.Select(z => (string)z["maximalFluidVelocity"]));
            Assert.Equal(new[] { "150", "150", null }, sizes.Select(z => (string)z["maximalSpecificPressureDrop"]));
            // The flex pipe's fixed sizes take the same row up to 20 mm only.
            var flexSizes = Series(m.FlexPipeType)["Sizes"];
            // The flex type has no segment, so the expected value is derived from each size: 1.2
            // for a d_nominal of 0.02 m or less, null otherwise.
            Assert.Equal(flexSizes.Select(z => double.Parse((string)z["d_nominal"]) <= 0.02 ? "1.2" : null), flexSizes.Select(z => (string)z["maximalFluidVelocity"]));
            // The ends follow the order in which the tee's ports were created: inlet P1, run P2,
            // branch P4.
            Assert.Equal(new[] { Id(m.P1), Id(m.P2), Id(m.P4) }, ById(json["T_Branches"], m.Tee)["Ends"].Select(e => (string)e["C_ID"]));
            Assert.Equal(new[] { Id(m.P2), Id(m.P3) }, ById(json["CircularBends"], m.Elbow)["Ends"].Select(e => (string)e["C_ID"]));
            var unit = ById(json["TerminalHeatExchangers"], m.Unit1);
            // Both units were given 1500 W; only the key changes with the system type.
            Assert.Equal("1500", (string)unit[fanCoils ? "CoolingPower" : "HeatingPower"]);
            // The delta is the supply temperature minus the return temperature: 80 - 60 = 20, and
            // 7 - 12 = -5.
            Assert.Equal(fanCoils ? -5 : 20, (double)unit["DeltaTemperature"], 9);
            Assert.Equal(Id(m.P6), (string)unit["OutputElementID"]);
            var valve = ById(json["Valves"], m.Valve);
            // The CID "7" comes from the integer HCP_COMPANYID set on the valve, and the valve's
            // output is P5, which runs on to unit 2.
            Assert.Equal(new[] { "MVR", "MVR 20", "7", Id(m.P5) }, new[] { (string)valve["ValveType"], (string)valve["SeriaName"], (string)valve["CID"], (string)valve["OutputElementID"] });
            // The collector on the return: branch pipes flow into its manifold, the manifold into
            // its return valve, the valve into the pipe back to the boiler.
            var collectorValve = json["Valves"].Single(v => (string)v["OriginalID"] == Id(m.Collector));
            // The collector's manifold is exported as the only additional element, and its output
            // is the collector's return valve.
            var manifold = json["AdditionalElements"].Single();
            Assert.Equal(new[] { "MVR", "MVR 25", Id(m.P8), (string)collectorValve["ID"], Id(m.Return) },
                new[] { (string)collectorValve["ValveType"], (string)collectorValve["SeriaName"], (string)collectorValve["OutputElementID"], (string)manifold["Outputs"].Single()["ID"], (string)manifold["SystemId"] });
            // The return from unit 1 (P6) outputs into the manifold rather than into the collector
            // element itself.
            Assert.Equal((string)manifold["ID"], (string)ById(json["Lines"], m.P6)["Outputs"].Single()["ID"]);
            Assert.Equal(fanCoils ? new[] { "7", "12" } : new[] { "80", "60" }, new[] { (string)json["FluidInletTemp"], (string)json["FluidOutletTemp"] });
            // Temperatures and densities come from the water table built in PipingModel.Systems at
            // 10, 50 and 80 °C.
            Assert.Equal(new[] { "10", "50", "80" }, json["TemperatureValues"].Select(t => (string)t));
            Assert.Equal(new[] { "999.7", "988.1", "971.8" }, json["DensityValues"].Select(t => (string)t));
        }

        [Fact]
        public void OpenPipeEndIsReportedAsOpenBaseEquipmentConnector()
        {
            var m = Hydronic();
            // This detaches P5's far end from unit 2's supply port, which leaves an open pipe end
            // in the supply system. The expected message names the boiler, which is the systems'
            // base equipment, and the "Supply" system.
            PipingModel.End(m.P5).DisconnectFrom(m.Unit2.MEPModel.ConnectorManager.Connectors.First());

            var error = Assert.Throws<KnownErrorException>(() => new HydronicSystemData(Host.UIApp, HydronicSystemType.HEATING).GetSystemJSONDataSteps());
            Assert.Equal(string.Format(KnownErrors.EngineeringSystemBaseEquipmentOpenedConnectors, Id(m.Boiler), "Supply"), error.Message);
        }

        [Fact]
        public void ValveWithAnUnassignedPortOnAReturnPipeIsSentAsSimpleAccessory()
        {
            var m = Hydronic();
            // A three-way valve before unit 1: its through ports in the supply, its third port
            // (in no system) on a return pipe.
            var unitIn = End(m.P3).AllRefs.Single(c => c.Owner == m.Unit1);
            // P3 is cut from unit 1 so that the valve can be inserted between them.
            End(m.P3).DisconnectFrom(unitIn);
            var valve = m.Place(BuiltInCategory.OST_PipeAccessory, P(20, 8));
            // Both through ports are added with Port, so they join the supply system.
            m.Port(valve, m.Supply, P(20, 8), -XYZ.BasisY).ConnectTo(End(m.P3));
            m.Pipe(m.Supply, m.Port(valve, m.Supply, P(20, 8), XYZ.BasisY), unitIn);
            // The third connector is added straight through the ConnectorManager rather than
            // through Port, so it belongs to no system. Its 10 mm radius matches the 20 mm default
            // pipe. The return pipe from it ends at a point and stays open.
            m.Pipe(m.Return, valve.MEPModel.ConnectorManager.Add(new Connector(valve, Domain.DomainPiping, ConnectorProfileType.Round, P(20, 8), XYZ.BasisX) { Radius = Mm(10) }), P(22, 8));

            var json = new HydronicSystemData(Host.UIApp, HydronicSystemType.HEATING).GetSystemJSONDataSteps();
            // The valve must appear exactly once in this list, keyed by its element id as
            // OriginalID.
            Assert.Equal(Id(valve), (string)json["UnknownSimpleAccessory"].Single()["OriginalID"]);
        }

        [Fact]
        public void CalculationResultIsWrittenBackAndRadiatorsRecalculated()
        {
            var m = Hydronic();
            var system = new HydronicSystemData(Host.UIApp, HydronicSystemType.HEATING);
            // The export runs first on the same object that saves the result.
            system.GetSystemJSONDataSteps();
            // The accessory is placed with its first type, DN_15. The 0.025 m result is expected
            // to switch it to "Valve DN_25".
            var accessory = m.Place(BuiltInCategory.OST_PipeAccessory, P(30, 0), typeNames: new[] { "Valve DN_15", "Valve DN_250", "Valve DN_25" });
            // This builds a Dimensions object whose nominal and internal diameters are both the
            // given value in metres.
            string dims(string m) => $"{{ 'DimensionsType': 1, 'DiameterNominal': {m}, 'DiameterInternal': {m} }}";
            // Json.NET accepts the single-quoted names and strings. Collector valves use negative
            // IDs and point at the collector through OriginalID. OutputNumber 13 is a branch that
            // has no branch valve parameters, and -1 marks the return valve.
            var result = JObject.Parse($@"{{
                'UnionFittings': [ {{ 'ID': {Id(m.Union)}, 'PressureDrop': 10, 'PressureEnd': 10, 'Temp': 80, 'InputDimensions': {dims("0.02")} }} ],
                'Ducts': [ {{ 'ID': {Id(m.P1)}, 'VolumeFlow': 0.0002, 'PressureDrop': 150, 'Velocity': 0.4, 'PressureEnd': 160, 'SpecificPressureDrop': 55,
                             'HeatingPower': 3000, 'CoolingPower': 0, 'Temp': 79.8, 'Dimensions': {dims("0.025")} }} ],
                'Valves': [ {{ 'ID': {Id(m.Valve)}, 'VolumeFlow': 0.0001, 'PressureDrop': 3000, 'PressureEnd': 3200, 'PressureDropToPairedValve': 0,
                              'SettingLabel': '3.5', 'SeriaName': 'DN15', 'Dimensions': {dims("0.015")} }},
                            {{ 'ID': -2, 'IsCollectorPart': true, 'OriginalID': {Id(m.Collector)}, 'SystemId': {Id(m.Return)}, 'OutputNumber': 13,
                              'SettingLabel': '4', 'SeriaName': 'MVR 15', 'Dimensions': {dims("0.015")} }},
                            {{ 'ID': -1, 'IsCollectorPart': true, 'OriginalID': {Id(m.Collector)}, 'SystemId': {Id(m.Return)}, 'OutputNumber': -1,
                              'SettingLabel': '2', 'SeriaName': 'MVR 25', 'ValveType': 'MVR', 'Dimensions': {dims("0.025")} }} ],
                'Terminals': [ {{ 'ID': {Id(m.Unit1)}, 'InputTemp': 79.5, 'OutputTemp': 60.5, 'VolumeFlow': 0.0001 }},
                               {{ 'ID': {Id(m.Unit2)}, 'InputTemp': 79, 'OutputTemp': 61, 'VolumeFlow': 0.0001 }} ],
                'UnknownSimpleAccessory': [ {{ 'ID': -3, 'OriginalID': {Id(accessory)}, 'Dimensions': {dims("0.025")} }} ] }}");

            system.SaveCalculationResultSteps(result, "calc-42");

            Assert.All(new[] { m.Supply, m.Return }, s => Assert.Equal("calc-42", new CloudElement(s).GetParameter(HCP_SYSTEM_CALCULATION_ID).Value.AsText));
            // The 0.025 m result becomes a 25 mm diameter on P1.
            Assert.Equal(Mm(25), m.P1.Diameter, 9);
            Assert.Equal(0.4, new CloudElement(m.P1).GetParameter(HCP_EQUIPMENT_VELOCITY).Value.AsDouble, 9);
            // The valve was placed as DN20, and the DN15 result switches it to its second type,
            // DN15.
            Assert.Equal(new[] { "3.5", "DN15", "DN15" }, new[] { new CloudElement(m.Valve).GetParameter(HCP_EQUIPMENT_FLOW_REGULATOR_SETTING).Value.AsText,
                new CloudElement(m.Valve).GetParameter(HCP_EQUIPMENT_MODEL).Value.AsText, m.Valve.Symbol.Name });
            // A branch number with no branch valve parameters (13) is passed over.
            Assert.Equal("2", new CloudElement(m.Collector).GetParameter(HCP_RETURN_VALVE_SETTING).Value.AsText);
            // Of the three type names, the DN_25 one is chosen to match the 0.025 m result.
            Assert.Equal("Valve DN_25", accessory.Symbol.Name);
            // The union, taken out while the results were written, is joined again on both ends.
            Assert.All(m.Union.MEPModel.ConnectorManager.Connectors, c => Assert.True(c.IsConnected));
            // Start(P1) was joined to the union's outlet, the second of its connectors to be
            // created, so the original connection is restored.
            Assert.True(Start(m.P1).IsConnectedTo(m.Union.MEPModel.ConnectorManager.Connectors.Last()));

            // RecalculateRadiators: calculated radiators not excluded from recalculation are sent.
            PipingModel.Set(m.Unit1, HCP_EQUIPMENT_CALCULATION_ID, "rad-1");
            PipingModel.Set(m.Unit2, HCP_EQUIPMENT_CALCULATION_ID, "rad-2");
            // With the don't-auto-recalculate flag set, unit 2 is left out, so exactly one
            // radiator is expected in the payload.
            PipingModel.Set(m.Unit2, HCP_EQUIPMENT_DONT_AUTO_RECALCULATE, true);
            var sent = RadiatorsCalculator.CollectDataToSend(m.Doc)["radiators"].Single();
            // The temperatures sent are the InputTemp and OutputTemp that the saved result wrote
            // to unit 1.
            Assert.Equal(new[] { Id(m.Unit1), "rad-1", "79.5", "60.5" }, new[] { (string)sent["id"], (string)sent["calcId"], (string)sent["waterInletTemp"], (string)sent["waterOutletTemp"] });

            // ... and the answer applied: the type named, instance parameters only.
            var saver = new ResultSaver();
            // "600x1000" is the second type created for unit 1, so switching to it succeeds.
            saver.SetFamilyType(m.Unit1, "600x1000");
            saver.ApplyResultToElement(JArray.Parse("[ { 'code': 'HCP_EQUIPMENT_HEATING_POWER', 'value': '1650' }, { 'code': 'HCP_EQUIPMENT_SERIES', 'value': 'K-Profil' } ]"), m.Unit1);
            Assert.Equal("600x1000", m.Unit1.Symbol.Name);
            Assert.Equal(1650, new CloudElement(m.Unit1).GetParameter(HCP_EQUIPMENT_HEATING_POWER).Value.AsDouble, 9);
            // The heating power is written but the series is not, so the series is expected to
            // stay empty.
            Assert.Equal("", new CloudElement(m.Unit1).GetParameter(HCP_EQUIPMENT_SERIES).Value.AsText);
            // No type named "900x1000" exists on the unit's family, and the exception message is
            // expected to contain the name that was asked for.
            Assert.Contains("900x1000", Assert.ThrowsAny<Exception>(() => saver.SetFamilyType(m.Unit1, "900x1000")).Message);
        }
    }
}
