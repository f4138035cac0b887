using PrivoNo.Settings;

namespace PrivoNo.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ServiceUrlCarriesLanguageAndMajorVersion()
        {
            _ = Host.UIApp;
            string url = RuntimeSettings.Current.ServiceURL.ToString();
            Assert.Contains("o2_language=en-US", url);
            Assert.Contains("o2_version=1", url);
        }

        [Fact]
        public void LoggingAfterInitializeWritesToTheLogFile()
        {
            _ = Host.UIApp;
            string marker = Guid.NewGuid().ToString();
            Serilog.Log.Debug(marker);
            using var log = new StreamReader(new FileStream(RuntimeSettings.Current.LogFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            Assert.Contains(marker, log.ReadToEnd());
        }
    }
}
