using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Newtonsoft.Json.Linq;
using PrivoNo.DB;
using PrivoNo.Equipment;
using PrivoNo.Settings;
using PrivoNo.Utils;

namespace PrivoNo.Tests
{
    /// <summary>Files and families the equipment imports open, laid down as the portal and the add-in's folder give them.</summary>
    static class EquipmentFiles
    {
        static string Dir => RuntimeSettings.GetExecutingDirectory();

        /// <summary>The shipped template under the literal names the AHU import (Files\AHU\template.rfa) and the joiner (Files\AHU\ + template.rfa) build.</summary>
        public static void LayDownTemplate()
        {
            var template = Path.Combine(Dir, "Files", "AHU", "template.rfa");
            File.Copy(template, Path.Combine(Dir, "Files\\AHU\\template.rfa"), true);
            File.Copy(template, Path.Combine(Directory.CreateDirectory(Path.Combine(Dir, "Files\\AHU\\")).FullName, "template.rfa"), true);
        }

        /// <summary>A vendor family file as the portal sends it (base64), with the given types; the last one is current.</summary>
        public static string VendorFamily(Action<FamilyManager> build, params string[] types)
        {
            var family = new Document(Host.UIApp.Application, true, "vendor");
            foreach (var type in types)
                family.FamilyManager.NewType(type);
            build?.Invoke(family.FamilyManager);
            var path = Path.Combine(Path.GetTempPath(), "vendor.rfa");
            family.SaveAs(path, new SaveAsOptions { OverwriteExistingFile = true });
            return Convert.ToBase64String(File.ReadAllBytes(path));
        }
    }
}
