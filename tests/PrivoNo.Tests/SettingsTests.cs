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
    }
}
