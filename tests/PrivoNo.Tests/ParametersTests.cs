/*
 * These tests check the cloud-parameter dictionary against the resource files and the
 * shared-parameter file laid down by Host, along with writing and reading a cloud parameter in its
 * unit on a duct. They also check repeated lookups of a parameter absent from an element, and the
 * formula written into a family under a culture whose decimal separator is a comma. Each test
 * after the first opens a new project or family document of its own.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using PrivoNo.DB;
using PrivoNo.Parameters;
using PrivoNo.Utils;

namespace PrivoNo.Tests
{
    public class ParametersTests
    {
        [Fact]
        public void ShippedSharedParameterFileResolvesEveryRegisteredCode()
        {
            // Touching UIApp runs Host's static constructor, which initialises the runtime
            // settings and copies the shared-parameter file before the dictionary is read.
            _ = Host.UIApp;
            int registered = 0;
            foreach (CloudParameters code in Enum.GetValues<CloudParameters>())
            {
                DictCloudParameter parameter;
                try
                {
                    // A code with no dictionary entry throws KeyNotFoundException and is skipped,
                    // so only registered codes are counted and checked.
                    parameter = CloudParametersDictionary.Instance[code];
                }
                catch (KeyNotFoundException)
                {
                    continue;
                }
                registered++;
                // Every registered code's definition name must equal its resource string. The GUID
                // is compared only when the GUID resource has an entry for the code.
                Assert.Equal(Resources.Parameters.ResourceManager.GetString(code.ToString()), parameter.Definition.Name);
                string guid = Resources.ParametersGUID.ResourceManager.GetString(code.ToString());
                if (guid != null)
                    Assert.Equal(Guid.Parse(guid), parameter.Definition.GUID);
            }
            // More than 90 codes must resolve.
            Assert.True(registered > 90);
            Assert.NotNull(CloudParametersDictionary.Instance[CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_INSIDE].Definition);
            Assert.NotNull(CloudParametersDictionary.Instance[CloudParameters.HCP_VRF_SYSTEM_HEATING_HUMIDITY].Definition);
        }

        [Fact]
        public void CloudParameterOnElementIsSetAndReadBackInItsUnit()
        {
            Document doc = Host.NewProject();
            // The pressure-loss parameter is bound to duct curves before the duct is created.
            ParameterUtils.BindSharedParameterToCategory(Host.UIApp, new List<BuiltInCategory> { BuiltInCategory.OST_DuctCurves },
                CloudParametersDictionary.Instance[CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS]);
            var duct = new Duct(doc, ConnectorProfileType.Round, XYZ.Zero, new XYZ(10, 0, 0));

            using (var t = new Transaction(doc, "set"))
            {
                t.Start();
                // The value 120 is set in the parameter's own unit (Pa) through CloudElement.
                new CloudElement(duct).GetParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS).Set(120.0);
                t.Commit();
            }

            Parameter stored = duct.LookupParameter(Resources.Parameters.HCP_EQUIPMENT_PRESSURE_LOSS);
            // Revit stores the value in internal units, so the raw double is 120 Pa converted,
            // while the CloudElement read converts it back to 120.
            Assert.Equal(UnitUtils.ConvertToInternalUnits(120, UnitTypeId.Pascals), stored.AsDouble(), 9);
            Assert.Equal(120, new CloudElement(duct).GetParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS).Value.AsDouble, 9);
        }

        [Fact]
        public void ParameterMissingOnElementStaysMissingOnEveryLookup()
        {
            Document doc = Host.NewProject();
            var element = new CloudElement(new Duct(doc, ConnectorProfileType.Round, XYZ.Zero, new XYZ(10, 0, 0)));

            Assert.False(element.TryGetParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS, out _));
            // A second TryGetParameter still returns false, so a miss does not turn into a hit on
            // a later lookup. GetParameter then throws ParameterNotFoundException.
            Assert.False(element.TryGetParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS, out _));
            Assert.Throws<Library.Exceptions.ParameterNotFoundException>(() => element.GetParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS));
        }

        [Fact]
        public void TypeFormulaParameterAddedToFamilyGetsItsValueWithAPoint()
        {
            // The true flag opens a family document named "Damper", whose FamilyManager receives
            // the parameter.
            Document family = new Document(Host.UIApp.Application, true, "Damper");
            DictCloudParameter parameter = CloudParametersDictionary.Instance[CloudParameters.HCP_EQUIPMENT_SPECIFIC_SMOKEPROOF_RESISTANCE];
            parameter.Set(0.35);
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            // The culture is cloned from InvariantCulture with only the decimal separator changed,
            // so the comma is the only difference from the invariant format.
            var comma = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
            comma.NumberFormat.NumberDecimalSeparator = ",";
            try
            {
                System.Globalization.CultureInfo.CurrentCulture = comma;
                parameter.AttachParameterIfNotExist(family.FamilyManager);
            }
            finally
            {
                // The previous culture is restored in finally, even when attaching fails, so later
                // tests keep the culture they expect.
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }

            // The formula must read "0.35" with a point even though the current culture used a
            // comma.
            Assert.Equal("0.35", family.FamilyManager.get_Parameter(parameter.Definition).Formula);
        }
    }
}
