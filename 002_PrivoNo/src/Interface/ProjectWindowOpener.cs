/*
 * Opens the service's main page in a browser, with the fragment pointing at one model record by
 * id.
 */
using Autodesk.Revit.DB;
using PrivoNo.CloudService;
using PrivoNo.Settings;
using PrivoNo.Utils;

namespace PrivoNo.Interface
{
    class ProjectWindowOpener
    {
        public readonly string KpId;

        /// <summary>
        /// Static entry point that builds an opener for the id and opens it, so callers never
        /// handle an instance.
        /// </summary>
        public static void Open(string kpId)
        {
            var opener = new ProjectWindowOpener(kpId);
            opener.Open();
        }

        private ProjectWindowOpener(string kpId)
        {
            KpId = kpId;
        }

        private void Open()
        {
            URL url = RuntimeSettings.Current.ServiceURL;
            url.Path = "main";
            // For id "42" the fragment becomes "cardModel=kp&modelId=42&tableModel=kp".
            url.Fragment = $"cardModel=kp&modelId={KpId}&tableModel=kp";
            Browser.Instance.Open(url);
        }
    }
}
