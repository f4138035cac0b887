/*
 * Tests the add-in's commands against the Revit host model and a local web service, with the
 * `CloudServiceOnLocalhost` fixture running that service for the whole class and publishing its
 * address in `PRIVONO_SERVICE_URL`. Portal commands are checked without opening a browser:
 * `PortalUrl` fills the command's private `_Revit` field and calls its private `URL` method by
 * reflection. Other commands run through `Run` with an empty message and element set, and their
 * outcome is read from the returned `Result` and from `TaskDialog.Shown`. `Set` writes a cloud
 * parameter inside its own transaction, so tests can seed project data before a command reads it.
 */
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json.Linq;
using PrivoNo.DB;
using PrivoNo.Interface.Commands;
using PrivoNo.Library.Exceptions;
using PrivoNo.Parameters;
using PrivoNo.Settings;
using PrivoNo.Utils;
using Commands = PrivoNo.Interface.Commands;

namespace PrivoNo.Tests
{
    /// <summary>The web service stand-in on a free localhost port, with ServiceURL pointed at it.</summary>
    public sealed class CloudServiceOnLocalhost : IDisposable
    {
        /// <summary>
        /// Port 0 lets the operating system pick a free port, so the real address is only known
        /// once the application has started.
        /// </summary>
        readonly WebApplication _service = WebServiceStandIn.CloudService.Build(new[] { "--urls", "http://127.0.0.1:0" });

        public CloudServiceOnLocalhost()
        {
            // The value is discarded; the property is read so that whatever its getter sets up
            // happens before the service starts and before the address is published.
            _ = Host.UIApp;
            _service.Start();
            // This must follow `Start`: before it, the bound port is not known, and `Urls.First()`
            // would not carry the port actually in use.
            Environment.SetEnvironmentVariable("PRIVONO_SERVICE_URL", _service.Urls.First());
        }

        public void Dispose()
        {
            // The variable is cleared before stopping. `Wait` blocks `Dispose` until the server
            // has shut down, so the port is released before the test run moves on.
            Environment.SetEnvironmentVariable("PRIVONO_SERVICE_URL", null);
            _service.StopAsync().Wait();
        }
    }

    /// <summary>
    /// `IClassFixture` creates one service for all tests in this class: before the first test and
    /// disposed after the last. Tests therefore share the service and whatever state it keeps
    /// between calls.
    /// </summary>
    public class CommandsTests : IClassFixture<CloudServiceOnLocalhost>
    {
        /// <summary>ServiceWindowCommand.ExecuteCore's steps before the browser opens (which starts CoreWCFBrowser.exe): the URL it opens.</summary>
        static string PortalUrl(ServiceWindowCommand command)
        {
            // `URL` reads the command's `_Revit` field, which `Execute` would normally fill.
            // Setting it here gives `URL` access to the active document.
            typeof(ServiceWindowCommand).GetField("_Revit", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(command, new ExternalCommandData(Host.UIApp));
            try
            {
                // The service address is passed in explicitly, so the returned URL is built on the
                // address of the fixture's service.
                return typeof(ServiceWindowCommand).GetMethod("URL", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(command, new object[] { RuntimeSettings.Current.ServiceURL }).ToString();
            }
            catch (TargetInvocationException e)
            {
                // Reflection wraps anything `URL` throws in a `TargetInvocationException`.
                // Rethrowing the inner exception lets tests assert on the command's own exception
                // type, such as `KnownErrorException`.
                throw e.InnerException;
            }
        }

        static Result Run(IExternalCommand command)
        {
            // `Execute` takes the message by `ref`; it starts empty, and the tests read the
            // commands' feedback from the dialogs they show instead.
            string message = "";
            return command.Execute(new ExternalCommandData(Host.UIApp), ref message, new ElementSet());
        }

        static void Set(Element element, CloudParameters code, object value)
        {
            using var t = new Transaction(element.Document, "set");
            t.Start();
            // Casting to `dynamic` picks the `Set` overload from the value's runtime type. A
            // string like "11" goes to the string overload and a double like 27.0 to the double
            // overload. The transaction is required because the parameter write modifies the
            // document.
            new CloudElement(element).GetParameter(code).Set((dynamic)value);
            t.Commit();
        }

        [Fact]
        public void ManifestNamesTheApplicationAndTheCommandsOffTheRibbon()
        {
            // Reads every `AddIn` entry of the manifest copied next to the test assembly.
            var addIns = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "PrivoNo.addin")).Root.Elements("AddIn").ToList();
            Assembly addIn = typeof(RuntimeSettings).Assembly;
            // `Single` after `Distinct` fails if any entry names another assembly, so every entry
            // must load the add-in's own DLL.
            Assert.Equal(addIn.GetName().Name + ".dll", addIns.Select(a => (string)a.Element("Assembly")).Distinct().Single());
            // Exactly one entry may have `Type="Application"`, and its class must resolve to
            // `Main` in the add-in assembly.
            Assert.Equal(typeof(Main), addIn.GetType((string)addIns.Single(a => (string)a.Attribute("Type") == "Application").Element("FullClassName")));
            var commands = addIns.Where(a => (string)a.Attribute("Type") == "Command").Select(a => addIn.GetType((string)a.Element("FullClassName"))).ToList();
            Assert.Equal(12, commands.Count);
            Assert.All(commands, type => Assert.True(typeof(IExternalCommand).IsAssignableFrom(type)));
            // With one application entry and twelve command entries, 13 distinct ids means each of
            // them has its own `AddInId`.
            Assert.Equal(13, addIns.Select(a => Guid.Parse((string)a.Element("AddInId"))).Distinct().Count());
        }

        [Fact]
        public void PortalCommandsOpenTheServicePortalOnTheirEquipmentType()
        {
            // Thirteen commands. Several share a portal type, for example both ventilation and
            // fire-ventilation fans open "fan".
            var portals = new (ServiceWindowCommand Command, string Type)[]
            {
                (new Commands.Ventilation.Equipment.AHU(), "ventilationUnit"), (new Commands.Ventilation.Equipment.Fan(), "fan"),
                (new Commands.Ventilation.Equipment.AirTerminal(), "airgrate"), (new Commands.Ventilation.Equipment.Damper(), "valve"),
                (new Commands.FireVentilation.Equipment.Fan(), "fan"), (new Commands.FireVentilation.Equipment.AirTerminal(), "airgrate"),
                (new Commands.FireVentilation.Equipment.Damper(), "valve"), (new Commands.Heating.Equipment.Valve(), "hvalve"),
                (new Commands.Heating.Equipment.HeatingTerminal(), "radiator"), (new Commands.Chiller.Equipment.Valve(), "hvalve"),
                (new Commands.Chiller.Equipment.Chiller(), "chiller"), (new Commands.Chiller.Equipment.Fancoil(), "fanCoil"),
                (new Commands.VRF.Equipment.Refnet(), "refnet"),
            };
            // This is the address the fixture published after the service started.
            string service = Environment.GetEnvironmentVariable("PRIVONO_SERVICE_URL");
            foreach (var (command, type) in portals)
            {
                var url = new Uri(PortalUrl(command));
                // `GetLeftPart(UriPartial.Path)` drops the query, so scheme, host, port and path
                // must equal the service address plus "/portal".
                Assert.Equal(service + "/portal", url.GetLeftPart(UriPartial.Path));
                // The equipment type must be the last query parameter.
                Assert.EndsWith("&type=" + type, url.Query);
            }
        }

        [Fact]
        public void IndoorUnitPortalCarriesTheSavedVrfConditionsAndRefusesAZeroHumidity()
        {
            Document project = Host.NewProject();
            var conditions = new[] { CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_INSIDE, CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_WET_BULB_INSIDE,
                CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_OUTSIDE, CloudParameters.HCP_VRF_SYSTEM_COOLING_HUMIDITY,
                CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_INSIDE, CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_OUTSIDE,
                CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_WET_BULB_OUTSIDE, CloudParameters.HCP_VRF_SYSTEM_HEATING_HUMIDITY };
            foreach (var code in conditions)
                ParameterUtils.BindSharedParameterToCategory(Host.UIApp, new List<BuiltInCategory> { BuiltInCategory.OST_ProjectInformation }, CloudParametersDictionary.Instance[code]);
            // Listed in the same order as `conditions`: cooling dry bulb inside 27, wet bulb
            // inside 19, dry bulb outside 35, humidity 50, then heating dry bulb inside 20, dry
            // bulb outside −7, wet bulb outside −8, humidity 80.
            double[] values = { 27, 19, 35, 50, 20, -7, -8, 80 };
            for (int i = 0; i < conditions.Length; i++)
                Set(project.ProjectInformation, conditions[i], values[i]);

            // The brackets in the `save[...]` keys arrive escaped, so the URL is unescaped before
            // comparing.
            string url = Uri.UnescapeDataString(PortalUrl(new Commands.VRF.Equipment.IndoorUnit()));
            // The eight values must appear in this order, each written as a whole number, for
            // example 27 and not 27.0, and −7 with its sign.
            Assert.Contains("&type=indoorUnit&save[VrfCommonParams][modeCoolingDryBulbInside]=27&save[VrfCommonParams][modeCoolingWetBulbInside]=19"
                + "&save[VrfCommonParams][modeCoolingDryBulbOutside]=35&save[VrfCommonParams][coolingHumidity]=50&save[VrfCommonParams][modeHeatingDryBulbInside]=20"
                + "&save[VrfCommonParams][modeHeatingDryBulbOutside]=-7&save[VrfCommonParams][modeHeatingWetBulbOutside]=-8&save[VrfCommonParams][heatingHumidity]=80", url);

            // With heating humidity at zero, building the indoor-unit URL must throw
            // `KnownErrorException` instead of producing a URL.
            Set(project.ProjectInformation, CloudParameters.HCP_VRF_SYSTEM_HEATING_HUMIDITY, 0.0);
            var error = Assert.Throws<KnownErrorException>(() => PortalUrl(new Commands.VRF.Equipment.IndoorUnit()));
            Assert.Equal(Resources.KnownErrors.CommonVRFParamsNotSet, error.Message);
        }

        /// <summary>The calculation command's step that sends the system to the service.</summary>
        class VentilationSizingSend : Commands.Ventilation.Calculations.Sizing
        {
            /// <summary>
            /// Makes the inherited `CreateOrUpdateProject` callable from the test without running
            /// the rest of the command.
            /// </summary>
            public string Send(string id, string data) => CreateOrUpdateProject(id, data);
        }

        [Fact]
        public void CalculationCommandCreatesThenUpdatesItsCalculationOnTheService()
        {
            var command = new VentilationSizingSend();
            // An empty id asks the service to create a calculation; the returned id must not be
            // empty.
            string id = command.Send("", "{\"Ducts\":[]}");
            Assert.False(string.IsNullOrEmpty(id));
            // Sending with an existing id must return that same id, which means the calculation
            // was updated and no new one was made.
            Assert.Equal(id, command.Send(id, "{\"Ducts\":[{}]}"));

            // `Assert.Throws<Exception>` matches the exact type only, so the unknown id "404" must
            // surface as a plain `Exception` that carries the service's message.
            var error = Assert.Throws<Exception>(() => command.Send("404", "{}"));
            Assert.Equal("Calculation 404 not found.", error.Message);
        }

        /// <summary>The VRF calculation command's step that posts the system to the service.</summary>
        class VrfCalculationSend : Commands.VRF.Calculation.Calculation
        {
            /// <summary>
            /// Exposes the inherited `SendDataToServer` to the test.
            /// </summary>
            public JObject Send(string data, string id) => SendDataToServer(data, id);
        }

        [Fact]
        public void VrfCalculationPostsTheSystemAndTakesTheSizedConfigurationAndItsId()
        {
            var command = new VrfCalculationSend();
            // A refnet "30" under node "1" feeds indoor units "31" and "32" with 2 m and 3 m of
            // tube. The outdoor block gives 40.0 cooling power for 2 indoor units.
            string system = "{\"structure\":{\"30\":{\"key\":\"tr\",\"data\":{\"innerTubeLength\":\"4\"},\"parent-id\":\"1\"},"
                + "\"31\":{\"key\":\"indoorUnit\",\"data\":{\"innerTubeLength\":\"2\"},\"parent-id\":\"30\"},"
                + "\"32\":{\"key\":\"indoorUnit\",\"data\":{\"innerTubeLength\":\"3\"},\"parent-id\":\"30\"}},"
                + "\"externalBlock\":{\"data\":{\"coolingPower\":40.0,\"indoorUnitsCount\":2}}}";

            dynamic result = command.Send(system, "");
            // The sized configuration names the refnet's model and gives each node's liquid pipe
            // diameter. The branch to indoor unit 31 is 0.00952, smaller than the 0.0127 feeding
            // refnet 30.
            Assert.Equal("REFNET-70", (string)result.configuration.structure["30"]["result-data"].model);
            Assert.Equal(0.00952, (double)result.configuration.structure["31"]["pipe-diam"].liquid_pipe.diameter);
            Assert.Equal(0.0127, (double)result.configuration.structure["30"]["pipe-diam"].liquid_pipe.diameter);
            // When an id is supplied, the response carries it back under `data.id`.
            Assert.Equal("77", (string)command.Send(system, "77")["data"]["id"]);

            // A structure with no nodes is refused, and the service's reason comes back as a plain
            // `Exception` message.
            var error = Assert.Throws<Exception>(() => command.Send("{\"structure\":{}}", ""));
            Assert.Equal("The system has no indoor units.", error.Message);
        }

        [Fact]
        public void FormPostSendsValuesWithAmpersandsIntact()
        {
            var url = RuntimeSettings.Current.ServiceURL;
            url.Path = "esc/calculator/create";
            // The value holds an ampersand inside a JSON string. The service can only answer
            // `success` if the form encoding keeps "Supply & exhaust" inside the single
            // `system_data` field.
            dynamic result = JObject.Parse(HTTPUtils.POST(url.Uri, new Dictionary<string, string> { { "system_data", "{\"name\":\"Supply & exhaust\"}" } }));
            Assert.True((bool)result.success);
        }

        [Fact]
        public void ReportListsEachCalculatedSystemOnceAndRefusesAProjectWithNone()
        {
            Document project = Host.NewProject();
            // A fresh project has no system carrying a calculation id, so the report URL is
            // refused before any parameter is even bound.
            Assert.Equal(Resources.KnownErrors.ProjectDoesntContainCalculatedSystems,
                Assert.Throws<KnownErrorException>(() => PortalUrl(new Commands.Reports.ReportEngineeringSystems())).Message);

            ParameterUtils.BindSharedParameterToCategory(Host.UIApp, new List<BuiltInCategory> { BuiltInCategory.OST_DuctSystem, BuiltInCategory.OST_PipingSystem },
                CloudParametersDictionary.Instance[CloudParameters.HCP_SYSTEM_CALCULATION_ID]);
            // Systems T1 and П2 share calculation "11" and П1 has "12". В1 is left with no
            // calculation id.
            Set(PipingSystem.Create(project, ElementId.InvalidElementId, "T1"), CloudParameters.HCP_SYSTEM_CALCULATION_ID, "11");
            Set(MechanicalSystem.Create(project, ElementId.InvalidElementId, "П1"), CloudParameters.HCP_SYSTEM_CALCULATION_ID, "12");
            Set(MechanicalSystem.Create(project, ElementId.InvalidElementId, "П2"), CloudParameters.HCP_SYSTEM_CALCULATION_ID, "11");
            MechanicalSystem.Create(project, ElementId.InvalidElementId, "В1");

            var url = new Uri(PortalUrl(new Commands.Reports.ReportEngineeringSystems()));
            Assert.Equal("/esc/calculator/report", url.AbsolutePath);
            // `%5B%5D` is the escaped `[]`. Id 11 appears once although two systems carry it, and
            // В1 adds nothing.
            Assert.EndsWith("&ids%5B%5D=11&ids%5B%5D=12", url.Query);
        }

        [Fact]
        public void SmokeRemovalStopsWhenExhaustAndCompensationCarryDifferentCalculations()
        {
            Document project = Host.NewProject();
            foreach (var (category, code) in new[] { (BuiltInCategory.OST_DuctCurves, CloudParameters.HCP_SPLIT_ELEMENT_BY_TAPS),
                (BuiltInCategory.OST_DuctSystem, CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_CALCULATION_ID),
                (BuiltInCategory.OST_DuctSystem, CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_DAMPER_WORK_CONFIGURATION) })
                ParameterUtils.BindSharedParameterToCategory(Host.UIApp, new List<BuiltInCategory> { category }, CloudParametersDictionary.Instance[code]);
            // The exhaust system carries calculation "5" and the supply system "6". Each gets one
            // duct, and the ducts are queued as picks in that order.
            foreach (var (type, id) in new[] { (DuctSystemType.ExhaustAir, "5"), (DuctSystemType.SupplyAir, "6") })
            {
                var system = MechanicalSystem.Create(project, ElementId.InvalidElementId, type.ToString());
                system.SystemType = type;
                var duct = new Duct(project, ConnectorProfileType.Round, XYZ.Zero, new XYZ(10, 0, 0));
                system.AddElement(duct, duct.ConnectorManager.Connectors.ToArray());
                Set(system, CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_CALCULATION_ID, id);
                Host.UIApp.ActiveUIDocument.Selection.Picks.Enqueue(duct);
            }

            Assert.Equal(Result.Failed, Run(new Commands.FireVentilation.ParametersCalculation.SmokeRemovalFromRoom()));
            // Only the first line of the last dialog is checked; it must end with the message
            // about mismatched exhaust and compensation ids, since 5 ≠ 6.
            Assert.EndsWith(Resources.KnownErrors.IDsOfSmokeExhaustAndCompensationCalculationAreNotTheSame, TaskDialog.Shown[^1].Split('\n')[0]);
        }

        [Fact]
        public void AboutPluginShowsTheVersion()
        {
            Assert.Equal(Result.Succeeded, Run(new Commands.Settings.AboutPlugin()));
            // The version "1.0.0" is formatted into the about text, which must end the last dialog
            // shown.
            Assert.EndsWith(string.Format(Resources.Messages.AboutPluginText, "1.0.0"), TaskDialog.Shown.Last());
        }

        [Fact]
        public void EquipmentParametersGoIntoTheFamilyBeingEditedOnly()
        {
            Document project = Host.NewProject();
            var availability = new Interface.FamilyEditorAvailability();
            // With only a project open, the command is unavailable; the category set passed is
            // null.
            Assert.False(availability.IsCommandAvailable(Host.UIApp, null));
            // Run anyway, the command cancels and warns instead of touching the project.
            Assert.Equal(Result.Cancelled, Run(new Commands.Repo.AirTerminal()));
            Assert.EndsWith(Resources.MainMenu.RepoPanel_Warning, TaskDialog.Shown.Last());

            Document Family(string name, string type)
            {
                // Opens a new family document and makes it active, which is what makes the Repo
                // commands available.
                Document family = Host.UIApp.OpenAndActivateDocument(new Document(Host.UIApp.Application, true, name)).Document;
                using var t = new Transaction(family, "type");
                t.Start();
                // Gives the family one type inside a transaction, as a family document needs one
                // before the commands run.
                family.FamilyManager.NewType(type);
                t.Commit();
                return family;
            }
            Document family = Family("Grille", "600x300");
            Assert.True(availability.IsCommandAvailable(Host.UIApp, null));
            Assert.Equal(Result.Succeeded, Run(new Commands.Repo.AirTerminal()));
            // The command added its parameters, so the family now has more than one.
            Assert.True(family.FamilyManager.Parameters.Size > 1);
            Assert.Equal("if (1 = 1, \"ET_VENTILATION_AIR_TERMINAL\", \"ET_VENTILATION_AIR_TERMINAL\")", family.FamilyManager.get_Parameter(Resources.Parameters.HCP_EQUIPMENT_TYPE).Formula);

            Assert.Equal(Result.Succeeded, Run(new Commands.Repo.Damper()));
            // Running `Damper` on the same family leaves the equipment-type formula set by
            // `AirTerminal` unchanged.
            Assert.Equal("if (1 = 1, \"ET_VENTILATION_AIR_TERMINAL\", \"ET_VENTILATION_AIR_TERMINAL\")", family.FamilyManager.get_Parameter(Resources.Parameters.HCP_EQUIPMENT_TYPE).Formula);

            // "Other" equipment carries the pressure loss UnknownElementHandler reads.
            Document other = Family("Other", "Standard");
            Assert.Equal(Result.Succeeded, Run(new Commands.Repo.Other()));
            Assert.NotNull(other.FamilyManager.get_Parameter(Resources.Parameters.HCP_EQUIPMENT_PRESSURE_LOSS));
        }

        /// <summary>
        /// FamiliesExporter.ExportFamilies asks for the folder in a WinForms dialog and ends in WPF windows;
        /// its curtain pass runs here with the folder the dialog would give.
        /// </summary>
        [Fact]
        public void FamiliesExportWritesEachCurtainWallTypeOnce()
        {
            Document doc = Host.NewProject();
            // The export pass is run with a 3D view active.
            doc.ActiveView = new View3D(doc, "{3D}");
            // Both walls below take this one type, so the export should write it once.
            var type = new ElementType(doc) { Name = "Curtain Wall" };
            foreach (var x in new[] { 0, 20 })
                new Wall(doc) { CurtainGrid = new CurtainGrid(), Location = new LocationCurve(Line.CreateBound(new XYZ(x, 0, 0), new XYZ(x + 10, 0, 0))) }.ChangeTypeId(type.Id);
            // A unique temporary folder keeps files from other runs out of the count below.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "families-export-" + Guid.NewGuid())).FullName;
            // The constructor is not public, so it is invoked by reflection with the document and
            // the IFC format.
            var exporter = Activator.CreateInstance(typeof(FamiliesExporter), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { doc, ExportType.IFC }, null);
            // Sets the folder the dialog would otherwise have supplied.
            typeof(FamiliesExporter).GetField("_SavePath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(exporter, folder);

            ((Task)typeof(FamiliesExporter).GetMethod("ExportCurtains", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(exporter, null)).GetAwaiter().GetResult();

            // Exactly one file, named after the shared type's `UniqueId`, even though two walls
            // use that type.
            Assert.Equal(new[] { type.UniqueId + ".ifc" }, Directory.GetFiles(folder).Select(Path.GetFileName));
            // The exporter's counter agrees: one element exported.
            Assert.Equal(1, typeof(FamiliesExporter).GetField("_ElementsCounter", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(exporter));
        }

        [Fact]
        public void JoinOpenEndsWithNoPipesOrMoreThanTwoSelectedChangesNothing()
        {
            var doc = Host.NewProject();
            // With nothing selected, the command cancels with the no-pipes message.
            Assert.Equal(Result.Cancelled, Run(new Commands.Heating.Equipment.JoinOpenEndsCommand()));
            Assert.EndsWith(Resources.Messages.JoinOpenEnds_NoPipesSelected, TaskDialog.Shown.Last());

            // Selects three parallel pipes at y = 0, 1 and 2; the command refuses more than two
            // and reports the count, 3, in its message.
            Host.UIApp.ActiveUIDocument.Selection.SetElementIds(new[] { 0, 1, 2 }.Select(y => new Pipe(doc, new XYZ(0, y, 0), new XYZ(10, y, 0)).Id).ToList());
            Assert.Equal(Result.Cancelled, Run(new Commands.Heating.Equipment.JoinOpenEndsCommand()));
            Assert.EndsWith(string.Format(Resources.Messages.JoinOpenEnds_MoreThanTwoPipes, 3), TaskDialog.Shown.Last());
        }
    }
}
