/*
 * Checks settings code on its own: the service URL's query, that a Serilog write lands in the
 * configured log file, that a hydraulic limit row keeps its numbers when moved between a German
 * and a US culture, that a row survives a Newtonsoft.Json round trip, and that the water fallback
 * table gives twelve viscosities. The culture test puts the thread's original culture back in a
 * finally block, so later tests do not run under de-DE.
 */
using System.Globalization;
using Autodesk.Revit.DB.Plumbing;
using Newtonsoft.Json;
using PrivoNo.DataModels;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.EngineeringSystems.Enums;
using PrivoNo.Settings;

namespace PrivoNo.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ServiceUrlCarriesLanguageAndMajorVersion()
        {
            // The value is discarded; only evaluating Host.UIApp before RuntimeSettings.Current is
            // read matters here.
            _ = Host.UIApp;
            string url = RuntimeSettings.Current.ServiceURL.ToString();
            Assert.Contains("o2_language=en-US", url);
            Assert.Contains("o2_version=1", url);
        }

        [Fact]
        public void LoggingAfterInitializeWritesToTheLogFile()
        {
            _ = Host.UIApp;
            // A fresh GUID as the marker means text already in the log cannot make the assertion
            // pass.
            string marker = Guid.NewGuid().ToString();
            Serilog.Log.Debug(marker);
            // FileShare.ReadWrite lets the file open while the logger still holds it open for
            // writing.
            using var log = new StreamReader(new FileStream(RuntimeSettings.Current.LogFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            Assert.Contains(marker, log.ReadToEnd());
        }

        [Fact]
        public void HydraulicLimitRowKeepsItsValuesAcrossLocales()
        {
            var culture = CultureInfo.CurrentCulture;
            try
            {
                // A row saved under a comma-decimal locale is read under a dot-decimal one, in full.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                var saved = new HydraulicSettingEntryDto(new RowSettingsModel(20, 1.234, 150.5));
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                var row = saved.ToRowSettingsModel();
                Assert.Equal((20, 1.234, 150.5), (row.Diameter, row.Velocity, row.DP));
                // A limit written with a decimal point is read as such under a comma-decimal locale.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                // Under de-DE the dot is the group separator, so a culture-sensitive parse would
                // read "1.50" as 150 rather than 1.5.
                Assert.Equal(1.5, new HydraulicSettingEntryDto { MaxDiameter = "20", MaxVelocity = "1.50", MaxDp = "150" }.ToRowSettingsModel().Velocity);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            // Saved row settings come back through the JSON constructor.
            var read = JsonConvert.DeserializeObject<RowSettingsModel>(JsonConvert.SerializeObject(new RowSettingsModel(20, 1.2, 150, "Steel")));
            Assert.Equal((20, 1.2, 150.0, "Steel"), (read.Diameter, read.Velocity, read.DP, read.PipeSegmentName));
        }

        [Fact]
        public void WaterTableGivesEachTemperatureItsOwnViscosity()
        {
            // A system type without a fluid type falls back to the water table.
            var fluid = new FluidSettingsModel(new PipingSystemType(Host.NewProject()), new HydronicSystemData(Host.UIApp, HydronicSystemType.HEATING));
            var viscosities = fluid.FluidSettings.Select(s => s.Viscosity).ToList();
            Assert.Equal(12, viscosities.Count);
            // Comparing the list with its distinct values sorted descending requires strictly
            // falling viscosities: any repeat or any rise makes the two sequences differ.
            Assert.Equal(viscosities.Distinct().OrderDescending(), viscosities);
        }
    }
}
