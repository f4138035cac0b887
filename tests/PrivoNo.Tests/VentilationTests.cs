/*
 * Tests the ventilation workflow on models drawn with VentilationModel. They cover the JSON the
 * calculator receives for a supply system and a flue system, how a calculation result and smoke
 * removal parameters are written back, and how DuctSplitter cuts a tap-flagged duct. They also
 * cover an angle helper and the known error for an elbow with a third connector. Each test builds
 * its own model, and every step that picks an element consumes a queued pick, so the test enqueues
 * the element before the call.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Newtonsoft.Json.Linq;
using PrivoNo.DB;
using PrivoNo.EngineeringSystems;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.Library.Exceptions;
using PrivoNo.Parameters;
using PrivoNo.Utils;
using static PrivoNo.Tests.VentilationModel;
using DuctSystemType = Autodesk.Revit.DB.Mechanical.DuctSystemType;

namespace PrivoNo.Tests
{
    public class VentilationTests
    {
        /// <summary>
        /// Fan → D1 (Ø400) → elbow → D2 (Ø400) → tee → D3 (Ø315) → terminal A (300 m³/h)
        ///                                          └→ D4 (300×200) → terminal B (200 m³/h),
        /// at 10 ft; terminal A is the element the user picks.
        /// </summary>
        sealed class Supply
        {
            public readonly VentilationModel Model = new();
            public readonly Duct D1, D2, D3, D4;
            public readonly FamilyInstance Fan, Elbow, Tee, A, B;

            public Supply()
            {
                // The system comes first so that every duct and instance below joins it; the fan
                // at D1's start becomes the base equipment and appears as the JSON's source.
                Model.NewSystem(DuctSystemType.SupplyAir, "П1");
                D1 = Model.Duct(new XYZ(0, 0, 10), new XYZ(10, 0, 10), 400);
                D2 = Model.Duct(new XYZ(10, 0, 10), new XYZ(10, 10, 10), 400);
                D3 = Model.Duct(new XYZ(10, 10, 10), new XYZ(10, 20, 10), 315);
                D4 = Model.Duct(new XYZ(10, 10, 10), new XYZ(20, 10, 10), 300, 200);
                Fan = Model.Place(Model.Fan, Start(D1));
                Model.System.BaseEquipment = Fan;
                // The elbow joins D1's end to D2's start; the tee takes D2 as its inlet and D3 and
                // D4 as branches, as the Dir values checked later show.
                Elbow = Model.Doc.Create.NewElbowFitting(End(D1), Start(D2));
                Tee = Model.Doc.Create.NewTeeFitting(End(D2), Start(D3), Start(D4));
                A = Model.Place(Model.Terminal, End(D3));
                B = Model.Place(Model.Terminal, End(D4));
                // Terminal flows are set in m³/h, and the JSON carries them in m³/s: 300 / 3600 ≈
                // 0.0833.
                new CloudElement(A).GetParameter(CloudParameters.HCP_EQUIPMENT_VOLUME_FLOW).Set(300.0);
                new CloudElement(B).GetParameter(CloudParameters.HCP_EQUIPMENT_VOLUME_FLOW).Set(200.0);
                // This pick is consumed by the picking step of GetSystemJSONDataSteps.
                Host.UIApp.ActiveUIDocument.Selection.Picks.Enqueue(A);
            }
        }

        /// <summary>
        /// JSON ids are strings, so elements are compared through their id text.
        /// </summary>
        static string Id(Element e) => e.Id.ToString();

        [Fact]
        public void SupplySystemJsonHoldsLinesFittingsAndTerminalsOfTheModel()
        {
            var s = new Supply();
            JObject json = new VentilationSystemSteps(CalculationType.CALCULATE_DIMENSIONS, false).GetSystemJSONDataSteps();

            Assert.Equal("1", (string)json["DuctSystemType"]);
            Assert.Equal("П1", (string)json["SystemName"]);
            Assert.Equal(Id(s.Fan), (string)json["Source"]["OutputElementID"]);
            var lines = json["Lines"].ToDictionary(l => (string)l["ID"]);
            // The sequence comparison also checks order, so lines are expected from D1 to D4.
            Assert.Equal(new[] { s.D1, s.D2, s.D3, s.D4 }.Select(Id), lines.Keys);
            var d1 = lines[Id(s.D1)];
            Assert.Equal((Id(s.Fan), Id(s.Elbow)), ((string)d1["MainEnd1"], (string)d1["MainEnd2"]));
            // D1 runs 10 ft, and 10 × 0.3048 = 3.048 m; both elevations are 3.048 m because the
            // duct lies flat at 10 ft.
            Assert.Equal(3.048, (double)d1["Length"], 9);
            Assert.Equal(0.4, (double)d1["HydraulicDiameter"], 9);
            Assert.Equal(3.048, (double)d1["TopElevation"], 9);
            Assert.Equal(3.048, (double)d1["BottomElevation"], 9);
            Assert.Equal(0.4, (double)d1["Dimensions"]["d_nominal"], 9);
            Assert.Equal(Id(s.Elbow), (string)d1["Outputs"].Single()["ID"]);
            var d4 = lines[Id(s.D4)];
            Assert.Equal(0.3, (double)d4["Dimensions"]["width"], 9);
            Assert.Equal(0.2, (double)d4["Dimensions"]["height"], 9);
            // The hydraulic diameter of a 0.3 × 0.2 m duct is 2 · 0.3 · 0.2 / (0.3 + 0.2) = 0.24
            // m.
            Assert.Equal(0.24, (double)d4["HydraulicDiameter"], 9);
            // The expected counts follow the constructor's size table: 315 and 400 are the round
            // sizes used in sizing, and the two rectangular sizes give 2 × 2 width-height pairs.
            Assert.Equal(new[] { 2, 4 }, json["LineTypes"].Select(t => t["Series"].Count()));

            var elbow = json["CircularBends"].Single();
            Assert.Equal(Id(s.Elbow), (string)elbow["ID"]);
            // Dir is -1 on the duct feeding a fitting from the fan side and 1 on each duct leaving
            // it.
            Assert.Equal(new[] { (Id(s.D1), "-1"), (Id(s.D2), "1") }, elbow["Ends"].Select(e => ((string)e["C_ID"], (string)e["Dir"])));
            var tee = json["T_Branches"].Single();
            Assert.Equal(new[] { (Id(s.D2), "-1"), (Id(s.D3), "1"), (Id(s.D4), "1") }, tee["Ends"].Select(e => ((string)e["C_ID"], (string)e["Dir"])));
            var terminals = json["Terminals"].ToDictionary(t => (string)t["ID"]);
            Assert.Equal(300 / 3600.0, (double)terminals[Id(s.A)]["VolumeFlow"], 9);
            Assert.Equal(Id(s.D3), (string)terminals[Id(s.A)]["ConnectedElementID"]);
            Assert.Equal(200 / 3600.0, (double)terminals[Id(s.B)]["VolumeFlow"], 9);
            Assert.Equal(Id(s.D4), (string)terminals[Id(s.B)]["ConnectedElementID"]);
        }

        [Fact]
        public void CalculationResultLandsOnElementsAndSystemAndAnErrorStopsTheSave()
        {
            var s = new Supply();
            var system = new VentilationSystemSteps(CalculationType.CALCULATE_DIMENSIONS, false);
            system.GetSystemJSONDataSteps();
            // In the $$ raw string, {{...}} inserts element ids and single braces stay literal
            // JSON.
            dynamic result = JObject.Parse($$"""
                { "System": { "PressureEnd": 150, "VolumeFlowEnd": 0.14 },
                  "Ducts": [
                    { "ID": {{s.D1.Id}}, "Dimensions": { "DimensionsType": 1, "DiameterNominal": 0.5, "DiameterInternal": 0.5 },
                      "VolumeFlow": 0.14, "Velocity": 0.7, "PressureDrop": 2, "PressureEnd": 148, "SpecificPressureDrop": 0.2, "Temp": 20 },
                    { "ID": {{s.D4.Id}}, "Dimensions": { "DimensionsType": 2, "Width": 0.4, "Height": 0.25 },
                      "VolumeFlow": 0.06, "Velocity": 0.6, "PressureDrop": 3, "PressureEnd": 120, "SpecificPressureDrop": 0.3, "Temp": 20 } ],
                  "CircularBends": [ { "ID": {{s.Elbow.Id}}, "ID_1_Duct": {{s.D1.Id}}, "ID_1_Middle": [], "ID_2_Duct": {{s.D2.Id}}, "ID_2_Middle": [],
                      "PressureDrop": 5, "PressureEnd": 143, "Temp": 20 } ],
                  "T_Branches": [],
                  "Terminals": [ { "ID": {{s.A.Id}}, "PressureEnd": 20, "VolumeFlow": 0.08 } ] }
                """);
            string CalcId() => new CloudElement(s.Model.System).GetParameter(CloudParameters.HCP_SYSTEM_CALCULATION_ID).Value.AsText;

            // A deep copy keeps the intact result for the second save; only the copy's second
            // duct, D4, gets an id that no element has, so the failure comes after D1's entry.
            var broken = (JObject)((JObject)result).DeepClone();
            broken["Ducts"][1]["ID"] = 999999;
            Assert.Throws<ArgumentException>(() => system.SaveCalculationResultSteps(broken, "calc-1"));
            // The id transaction committed before the failure, so calc-1 stays, while D1's
            // diameter and the system pressure loss keep their earlier values.
            Assert.Equal("calc-1", CalcId());
            Assert.Equal(Mm(400), s.D1.Diameter, 9);
            Assert.Equal(0, new CloudElement(s.Model.System).GetParameter(CloudParameters.HCP_SYSTEM_PRESSURE_LOSS).Value.AsDouble);

            system.SaveCalculationResultSteps(result, "calc-2");
            Assert.Equal("calc-2", CalcId());
            Assert.Equal(150, new CloudElement(s.Model.System).GetParameter(CloudParameters.HCP_SYSTEM_PRESSURE_LOSS).Value.AsDouble, 9);
            // DiameterNominal 0.5 m is 500 mm; D4's 0.4 × 0.25 m gives 400 × 250 mm.
            Assert.Equal(Mm(500), s.D1.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble(), 9);
            Assert.Equal(Mm(400), s.D4.Width, 9);
            Assert.Equal(Mm(250), s.D4.Height, 9);
            Assert.Equal(0.7, new CloudElement(s.D1).GetParameter(CloudParameters.HCP_EQUIPMENT_VELOCITY).Value.AsDouble, 9);
            // The terminal's PressureEnd of 20 lands in its equipment pressure-loss parameter.
            Assert.Equal(20, new CloudElement(s.A).GetParameter(CloudParameters.HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT).Value.AsDouble, 9);
            // The elbow is made anew between the resized ducts and carries its result.
            Assert.False(s.Elbow.IsValidObject);
            // The new elbow is found through the connector at D1's end, and it must be the same
            // one attached at D2's start.
            var elbow = EngineeringSystemUtils.GetConnectedConnector(End(s.D1)).Owner;
            Assert.Same(elbow, EngineeringSystemUtils.GetConnectedConnector(Start(s.D2)).Owner);
            Assert.Equal(5, new CloudElement(elbow).GetParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS).Value.AsDouble, 9);
        }
        [Fact]
        public void FlueSystemJsonAndSmokeRemovalResultsWrittenToSupplyAndExhaustSystems()
        {
            var m = new VentilationModel();
            var supply = new CloudElement(m.NewSystem(DuctSystemType.SupplyAir, "ПД1"));
            // This is a 20 ft riser with the fan at its bottom and the terminal on top. The second
            // NewSystem below replaces Model.System, so the shaft and its fan and terminal join
            // the exhaust system instead.
            var riser = m.Duct(new XYZ(0, 0, 0), new XYZ(0, 0, 20), 400);
            m.System.BaseEquipment = m.Place(m.Fan, Start(riser));
            var supplyTerminal = m.Place(m.Terminal, End(riser));
            supply.GetParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_DAMPER_WORK_CONFIGURATION).Set("One");
            // The 3600 m³/h of smoke removal air flow comes back as SystemVolumeFlow 3600 / 3600 =
            // 1 m³/s.
            supply.GetParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_AIR_FLOW).Set(3600.0);
            supply.GetParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_CALCULATION_ID).Set("fv-1");
            var exhaust = new CloudElement(m.NewSystem(DuctSystemType.ExhaustAir, "ДУ1"));
            var shaft = m.Duct(new XYZ(5, 0, 0), new XYZ(5, 0, 20), 400);
            m.System.BaseEquipment = m.Place(m.Fan, End(shaft));
            var exhaustTerminal = m.Place(m.Terminal, Start(shaft));
            var picks = Host.UIApp.ActiveUIDocument.Selection.Picks;

            picks.Enqueue(supplyTerminal);
            JObject json = new VentilationSystemSteps(CalculationType.CALCULATE_DIMENSIONS_NO_BALANCING, true).GetSystemJSONDataSteps();
            Assert.Equal("3", (string)json["DuctSystemType"]);
            // The requested no-balancing type is expected back as its single-opened-valve variant;
            // the damper work configuration set above is "One".
            Assert.Equal(((int)CalculationType.CALCULATE_DIMENSIONS_NO_BALANCING_SINGLE_OPENED_VALVE).ToString(), (string)json["CalculationType"]);
            Assert.Equal(((int)TerminalsVolumeFlowMode.CALCULATE_PROPORTIONAL).ToString(), (string)json["TerminalsVolumeFlowMode"]);
            Assert.Equal(1, (double)json["SystemVolumeFlow"], 9);
            Assert.Equal("fv-1", (string)json["FireVentilationSystemParametersCalculationId"]);
            // The riser runs from 0 to 20 ft, which is 0 to 6.096 m.
            Assert.Equal(6.096, (double)json["Lines"].Single()["TopElevation"], 9);
            Assert.Equal(0, (double)json["Lines"].Single()["BottomElevation"], 9);
            // No flow was set on this terminal, and it goes out as 0.
            Assert.Equal(0, (double)json["Terminals"].Single()["VolumeFlow"]);

            var fire = new FireVentilationSystemParametersCalculation();
            // Each Select call consumes one queued pick, so one pick is enqueued before each call.
            picks.Enqueue(supplyTerminal);
            fire.SelectSupplySystem();
            picks.Enqueue(exhaustTerminal);
            fire.SelectExhaustSystem();
            Assert.Equal((supply.ElementId, "fv-1"), (fire.SelectedSupplySystemId, fire.SupplySystemCalcId));
            // The exhaust system never had a smoke removal calculation id, so it reads back empty.
            Assert.Equal((exhaust.ElementId, ""), (fire.SelectedExhaustSystemId, fire.ExhaustSystemCalcId));
            // The id goes to both systems, the first JSON's values go to the supply system and the
            // second's go to the exhaust system, as the checks below show.
            fire.SetParamsToSystems("calc-7", """{ "flow": { "code": "HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_AIR_FLOW", "value": "5400" } }""",
                """{ "pressure": { "code": "HCP_SYSTEM_SMOKE_REMOVAL_FAN_AIR_PRESSURE", "value": "300" } }""");
            foreach (var system in new[] { supply, exhaust })
                Assert.Equal("calc-7", new CloudElement(system.Element).GetParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_CALCULATION_ID).Value.AsText);
            Assert.Equal(5400, new CloudElement(supply.Element).GetParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_AIR_FLOW).Value.AsDouble, 9);
            Assert.Equal(300, new CloudElement(exhaust.Element).GetParameter(CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_FAN_AIR_PRESSURE).Value.AsDouble, 9);
        }

        [Fact]
        public void DuctSplitterBreaksATapFlaggedDuctPastEachTap()
        {
            var m = new VentilationModel();
            m.NewSystem(DuctSystemType.SupplyAir, "П2");
            // The inlet and a short end duct are joined to main by elbows, so main is connected at
            // both ends before the split.
            var inlet = m.Duct(new XYZ(0, -5, 10), new XYZ(0, 0, 10), 400);
            var main = m.Duct(new XYZ(0, 0, 10), new XYZ(30, 0, 10), 400);
            m.System.BaseEquipment = m.Place(m.Fan, Start(inlet));
            m.Doc.Create.NewElbowFitting(End(inlet), Start(main));
            m.Doc.Create.NewElbowFitting(End(main), Start(m.Duct(new XYZ(30, 0, 10), new XYZ(30, 5, 10), 400)));
            // Two 200 mm branches tap into main at x = 10 ft and x = 20 ft.
            var taps = new[] { 10, 20 }.Select(x => m.Doc.Create.NewTakeoffFitting(Start(m.Duct(new XYZ(x, 0, 10), new XYZ(x, 10, 10), 200)), main)).ToList();
            new CloudElement(main).GetParameter(CloudParameters.HCP_SPLIT_ELEMENT_BY_TAPS).Set(true);

            DuctSplitter.SplitDucts(m.Doc, m.System);

            // Follows a duct's end connector to a transition and returns the other duct joined to
            // it; the check fails if the fitting is not a transition.
            MEPCurve Next(MEPCurve duct)
            {
                var transition = (FamilyInstance)EngineeringSystemUtils.GetConnectedConnector(End(duct)).Owner;
                Assert.Equal(PartType.Transition, transition.PartType);
                return (MEPCurve)transition.MEPModel.ConnectorManager.Connectors.Select(EngineeringSystemUtils.GetConnectedConnector).Single(c => c.Owner != duct).Owner;
            }
            var middle = Next(main);
            var last = Next(middle);
            // Each cut lies 2 × 200 mm ≈ 1.312 ft past its tap. Main then runs from 0 to 11.312
            // ft, the middle piece from 11.312 to 21.312 ft and the last from 21.312 to 30 ft,
            // which gives 10 + offset, 10 and 10 − offset.
            double offset = 2 * Mm(200);
            Assert.Equal(new[] { 10 + offset, 10, 10 - offset }.Select(l => Math.Round(l, 9)),
                new[] { main, middle, last }.Select(d => Math.Round(d.get_Parameter(BuiltInParameter.CURVE_ELEM_LENGTH).AsDouble(), 9)));
            // The first tap must sit on main and the second on the middle piece; the tapped duct
            // is told apart as the owner with more than two connectors.
            Assert.Equal(new MEPCurve[] { main, middle }, taps.Select(t => t.MEPModel.ConnectorManager.Connectors.Select(EngineeringSystemUtils.GetConnectedConnector).OfType<Connector>().Select(c => c.Owner).OfType<MEPCurve>().Single(d => d.ConnectorManager.Connectors.Count() > 2)));
        }

        [Fact]
        public void SignedAngleBetweenOppositeDirectionsIsPi()
        {
            var x = new PrivoNo.Library.Vector(1, 0, 0);
            // Opposite vectors measured about the Z axis give π.
            Assert.Equal(Math.PI, x.AngleTo(-x, PrivoNo.Library.Vector.BasisZ), 9);
        }

        [Fact]
        public void ElbowWithAThirdConnectorIsReportedWithItsKnownError()
        {
            var m = new VentilationModel();
            m.NewSystem(DuctSystemType.SupplyAir, "П3");
            var d1 = m.Duct(new XYZ(0, 0, 10), new XYZ(10, 0, 10), 400);
            var d2 = m.Duct(new XYZ(10, 0, 10), new XYZ(10, 10, 10), 400);
            m.System.BaseEquipment = m.Place(m.Fan, Start(d1));
            var elbow = m.Doc.Create.NewElbowFitting(End(d1), Start(d2));
            // A third connector on the elbow at D1's end triggers the known error.
            elbow.MEPModel.ConnectorManager.Add(new Connector(elbow, Domain.DomainHvac, ConnectorProfileType.Round, End(d1).Origin, XYZ.BasisZ));
            Host.UIApp.ActiveUIDocument.Selection.Picks.Enqueue(d2);

            var error = Assert.Throws<KnownErrorException>(() => new VentilationSystemSteps(CalculationType.CALCULATE_DIMENSIONS, false).GetSystemJSONDataSteps());
            // The message is the resource text formatted with the elbow's integer id.
            Assert.Equal(string.Format(Resources.KnownErrors.ElbowHasMoreThanTwoConnectors, elbow.Id.IntegerValue), error.Message);
        }
    }
}
