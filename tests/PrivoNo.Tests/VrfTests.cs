/*
 * Tests how a VRF system built by Vrf() in the Revit model becomes calculation input and how
 * results are written back. VrfSystemData runs the JSON-collection steps and the result-saving
 * step without any UI. The tests parse that JSON and check the design conditions, the pipe tree,
 * the outdoor-unit totals, the saved calculation id and freon charge, and how gas pipes pair with
 * liquid pipes through a private field. They also check the indoor-unit recalculation payload and
 * the error raised for a unit wired to the outdoor unit without a refnet.
 */
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Newtonsoft.Json.Linq;
using PrivoNo.DB;
using PrivoNo.EngineeringSystems;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.Library.Exceptions;
using PrivoNo.Resources;
using static PrivoNo.Parameters.CloudParameters;
using static PrivoNo.Tests.PipingModel;

namespace PrivoNo.Tests
{
    /// <summary>
    /// Stands in for EngineeringSystem.GetSystemJSONData and SaveCalculationResult (both name the
    /// WinForms ProgressBar) for a VRF system, as VRF.Calculation.Calculation builds it: the same
    /// steps in the same order; of SaveCalculationResultInternal, the freon charge it writes
    /// before TraverseNode_WriteData (which names the ProgressBar too).
    /// </summary>
    internal class VrfSystemData : VRFSystem
    {
        /// <summary>
        /// Passes CALCULATE_DIMENSIONS_NO_BALANCING and false to the base constructor; the second
        /// argument is kept as the base class expects it.
        /// </summary>
        public VrfSystemData(UIApplication app) : base(app, CalculationType.CALCULATE_DIMENSIONS_NO_BALANCING, false) { }

        /// <summary>
        /// Each step fills _calculator, and GetSystemData is parsed only after
        /// AddElementsRecursively, so the returned JSON holds every element the earlier steps
        /// added.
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
        /// configuration is dynamic, so a missing freonCharge member fails at run time with a
        /// binder exception rather than at compile time. The charge is written in kilograms to both
        /// the supply and return MEP systems.
        /// </summary>
        public void SaveCalculationResultSteps(dynamic configuration, string calcId)
        {
            // Revit refuses parameter changes outside a started transaction, so Start has to come
            // before both Set calls.
            using var t = new Transaction(RevitDocument, "result");
            t.Start();
            SaveCalculationID(calcId);
            new CloudElement(SupplySystemTree.MEPSystem).GetParameter(HCP_VRF_SYSTEM_FREON_CHARGE).Set((double)configuration.freonCharge, UnitTypeId.Kilograms);
            new CloudElement(ReturnSystemTree.MEPSystem).GetParameter(HCP_VRF_SYSTEM_FREON_CHARGE).Set((double)configuration.freonCharge, UnitTypeId.Kilograms);
            t.Commit();
        }
    }

    public class VrfTests
    {
        /// <summary>
        /// Revit stores lengths internally in feet; this converts them to meters so they can be
        /// compared with the JSON values.
        /// </summary>
        static double Meters(double feet) => UnitUtils.ConvertFromInternalUnits(feet, UnitTypeId.Meters);
        /// <summary>
        /// Reads a pipe's curve length and returns it in meters.
        /// </summary>
        static double Length(MEPCurve pipe) => Meters(pipe.get_Parameter(BuiltInParameter.CURVE_ELEM_LENGTH).AsDouble());

        [Fact]
        public void VrfSystemJsonHoldsStructureCommonParamsAndOutdoorUnit()
        {
            var m = Vrf();
            // VRF.Calculation.CommonParameters: the design conditions saved to ProjectInfo and read back.
            Assert.Equal(27, new VRFSettingsModel(m.Doc).CoolingDryBulbIn);
            // Only three conditions are changed; HeatingDryBulbIn stays at its default, which the
            // next assertion expects to read back as 20.
            var settings = new VRFSettingsModel(m.Doc) { CoolingDryBulbIn = 26, CoolingHumidity = 55, HeatingWetBulbOut = -3 };
            settings.Save();
            var read = new VRFSettingsModel(m.Doc);
            // Rounding to 9 places lets values that went through parameter storage compare equal
            // to exact literals.
            Assert.Equal(new[] { 26, 55, -3, 20.0 }, new[] { read.CoolingDryBulbIn, read.CoolingHumidity, read.HeatingWetBulbOut, read.HeatingDryBulbIn }.Select(v => Math.Round(v, 9)));

            var system = new VrfSystemData(Host.UIApp);
            var json = system.GetSystemJSONDataSteps();

            var common = json["commonParams"];
            // 26, 55 and -3 come from the settings saved above; the other five values were not set
            // in this test.
            Assert.Equal(new[] { 26, 19, 35, 55, 20, 7, -3, 60.0 }, new[] { "modeCoolingDryBulbInside", "modeCoolingWetBulbInside", "modeCoolingDryBulbOutside", "coolingHumidity",
                "modeHeatingDryBulbInside", "modeHeatingDryBulbOutside", "modeHeatingWetBulbOutside", "heatingHumidity" }.Select(k => Math.Round((double)common[k], 9)));
            // Structure entries are keyed by element id strings; the liquid refnet is the root,
            // with both units as children and the outdoor unit as its parent.
            var refnet = json["structure"][m.LiquidRefnet.Id.ToString()];
            Assert.Equal(new[] { "tr", m.Unit1.Id.ToString(), m.Unit2.Id.ToString(), m.Outdoor.Id.ToString() },
                new[] { (string)refnet["key"], (string)refnet["first-child-id"], (string)refnet["second-child-id"], (string)refnet["parent-id"] });
            Assert.True((bool)refnet["root"]);
            // innerTubeLength is serialized as a string, so it is parsed before comparing.
            Assert.Equal(Length(m.P1), double.Parse((string)refnet["data"]["innerTubeLength"]), 9);
            var unit = json["structure"][m.Unit1.Id.ToString()];
            Assert.Equal(new[] { "indoorUnit", "IDU-28", m.LiquidRefnet.Id.ToString() }, new[] { (string)unit["key"], (string)unit["data"]["model"], (string)unit["parent-id"] });
            Assert.Equal(Length(m.P2), double.Parse((string)unit["data"]["innerTubeLength"]), 9);
            // A unit's common tube length is the whole path from the outdoor unit: P1 up to the
            // refnet plus P2 from the refnet to Unit1.
            Assert.Equal(Length(m.P1) + Length(m.P2), (double)unit["data"]["commonTubeLength"], 9);
            // A 3 ft rise, written as 5 − 2 in feet, is expected in meters (about 0.914).
            Assert.Equal(Meters(5 - 2), double.Parse((string)unit["data"]["indoorToOutdoorUnitHeightUp"]), 9);

            var outdoor = json["externalBlock"]["data"];
            // The farthest indoor unit is whichever branch after the refnet is longer, P2 or P3.
            double farthest = Math.Max(Length(m.P2), Length(m.P3));
            Assert.Equal("ODU-10", (string)outdoor["calculationData"]["model"]);
            Assert.Equal(Length(m.P1) + Length(m.P2) + Length(m.P3), (double)outdoor["tubesLengthsSum"], 9);
            // The first refnet's length and count are added to the farthest unit's branch.
            Assert.Equal(Length(m.P1) + farthest + 0.5, (double)outdoor["farthestCalculatedTubeLength"], 9);
            // This is the same path as the calculated length but without the 0.5 added for the
            // refnet.
            Assert.Equal(Length(m.P1) + farthest, (double)outdoor["farthestTubeLength"], 9);
            // This counts only the branch beyond the root refnet, so P1 is left out.
            Assert.Equal(farthest, (double)outdoor["calculatedTubeLengthBetweenRootAndFarthestIndoorUnit"], 9);
            // The expected values follow the order of the key list on the next line.
            Assert.Equal(new[] { Meters(1), Meters(3), 2, 5.6, 6.4 }.Select(v => Math.Round(v, 9)), new[] { "heightDifferenceBetweenIndoorUnits",
                "heightDifferenceBetweenLowerIndoorUnitAndOutdoorUnit", "indoorUnitsCount", "coolingPower", "heatingPower" }.Select(k => Math.Round((double)outdoor[k], 9)));

            // The calculation service's answer saved: the calculation id and freon charge on both systems.
            var answer = JObject.Parse("{ 'message': 'System is calculated', 'data': { 'id': 'vrf-7' }, 'configuration': { 'freonCharge': 4.2 } }");
            system.SaveCalculationResultSteps(((dynamic)answer).configuration, (string)((dynamic)answer).data.id);
            // The supply and return systems must carry the same id and charge.
            Assert.All(new[] { m.Supply, m.Return }, s =>
            {
                Assert.Equal("vrf-7", new CloudElement(s).GetParameter(HCP_SYSTEM_CALCULATION_ID).Value.AsText);
                Assert.Equal(4.2, new CloudElement(s).GetParameter(HCP_VRF_SYSTEM_FREON_CHARGE).Value.AsDouble, 9);
            });

            // With a second refnet pair, each gas pipe is sized (TraverseNode_WriteData, which names
            // the ProgressBar) from the refnet or unit its liquid twin is sized from.
            m = Vrf(secondRefnets: true);
            system = new VrfSystemData(Host.UIApp);
            system.GetSystemJSONDataSteps();
            // Reads the private _PipeChild map, which goes from a pipe's integer id to an integer
            // id. If the field is renamed, GetField returns null and this line throws.
            var pipeChild = (Dictionary<int, int>)typeof(VRFSystem).GetField("_PipeChild", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(system);
            // Liquid pipes P2 and P3 must map to the same targets as gas pipes P5 and P6, pair by
            // pair.
            Assert.Equal(new[] { m.P2, m.P3 }.Select(p => pipeChild[p.Id.IntegerValue]), new[] { m.P5, m.P6 }.Select(p => pipeChild[p.Id.IntegerValue]));
        }

        [Fact]
        public void IndoorUnitsRecalculationSendsUnitsWithRequiredCoolingPower()
        {
            var m = Vrf();
            // A required cooling power of 3000 W at 80 % should be sent as coolingPower 2400.
            PipingModel.Set(m.Unit1, HCP_EQUIPMENT_SPATIAL_ELEMENT_REQUIRED_COOLING_POWER, 3000.0, UnitTypeId.Watts);
            PipingModel.Set(m.Unit1, HCP_EQUIPMENT_SPATIAL_ELEMENT_REQUIRED_COOLING_POWER_PERCENT, 80.0);
            PipingModel.Set(m.Unit1, HCP_UPPER_COOLING_POWER_DEVIATION_PERCENT, 10);

            // Single throws unless exactly one unit is collected, so Unit2, which has none of
            // these parameters, must be left out.
            var sent = IndoorUnitCalculator.CollectDataToSend(m.Doc)["indoorUnits"].Single();
            // Every field is compared as a string; data carries the unit's model as embedded JSON
            // text.
            Assert.Equal(new[] { m.Unit1.Id.ToString(), m.Unit1.UniqueId, "{ \"model\": \"IDU-28\" }", "10", "2400" },
                new[] { "id", "uniqueId", "data", "upperCoolingPowerDeviationPercent", "coolingPower" }.Select(k => (string)sent[k]));

            // Once the only eligible unit is marked as not to be recalculated automatically,
            // collection is expected to throw KnownErrorException.
            PipingModel.Set(m.Unit1, HCP_EQUIPMENT_DONT_AUTO_RECALCULATE, true);
            Assert.Throws<KnownErrorException>(() => IndoorUnitCalculator.CollectDataToSend(m.Doc));
        }

        [Fact]
        public void IndoorUnitOnTheOutdoorUnitWithoutRefnetIsReported()
        {
            // With no refnets in the model, the message is expected to name Unit1 by its integer
            // id.
            var m = Vrf(withRefnets: false);
            var error = Assert.Throws<KnownErrorException>(() => new VrfSystemData(Host.UIApp).GetSystemJSONDataSteps());
            Assert.Equal(string.Format(KnownErrors.VRFSystemWrongUnitsConnection, m.Unit1.Id.IntegerValue), error.Message);
        }
    }
}
