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

    /// <summary>
    /// Stands in for EquipmentImporter.Import(uiapp, json), whose body names the WinForms
    /// ProgressBar: its steps in its own order, without the progress bar, the warnings window and
    /// the closing message.
    /// </summary>
    static class MassImportSteps
    {
        public static void Import(EquipmentImporter importer, UIApplication revit, JObject json)
        {
            var tmpPath = Directory.CreateDirectory(Path.Combine(RuntimeSettings.GetExecutingDirectory(), @"Files\Tmp")).FullName;
            var tmpModelPath = Path.Combine(tmpPath, "talrato.rfa");
            var doc = revit.ActiveUIDocument.Document;
            var cDoc = new CloudDocument(doc);
            foreach (JObject equipment in json["result"])
            {
                File.WriteAllBytes(tmpModelPath, Convert.FromBase64String(equipment["file"].ToString()));
                var eqDoc = revit.Application.OpenDocumentFile(tmpModelPath);
                var eqData = importer.ParseEquipmentCommonData(equipment);
                string eqType = eqData.Subtype != "" ? $"{eqData.Type} {eqData.Subtype}" : eqData.Type;
                var instances = equipment["instances"].Cast<JObject>().ToList();
                var fm = eqDoc.FamilyManager;
                using (var t = new Transaction(eqDoc, "Attach instance parameters."))
                {
                    t.Start();
                    foreach (var parameter in importer.ParseEquipmentInstanceData(instances[0]).InstanceParameters)
                    {
                        parameter.AttachParameterIfNotExist(fm);
                        if (!parameter.IsInstanceParam)
                            parameter.AttachToFamilyManager(fm);
                    }
                    t.Commit();
                }
                var parsed = new List<EquipmentImporterData>();
                foreach (var instance in instances)
                {
                    var data = importer.ParseEquipmentInstanceData(instance);
                    if (!eqData.FamilyWithTypes && !fm.Types.Any(type => type.Name == data.Name))
                        fm.NewType(data.Name);
                    parsed.Add(data);
                }
                var companyId = Parameters.CloudParametersDictionary.Instance[Parameters.CloudParameters.HCP_COMPANYID];
                companyId.Value.AsInt = int.Parse(eqData.Companyid);
                companyId.AttachToFamilyManager(fm);
                foreach (var parameter in eqData.FamilyParameters)
                    parameter.AttachToFamilyManager(fm);
                FamilyUtils.LoadFamilyToDoc(eqDoc, Path.Combine(tmpPath, $"{eqType}.rfa"), doc, true);

                var zeroVal = UnitUtils.ConvertToInternalUnits(0.5, UnitTypeId.Meters);
                var gap = UnitUtils.ConvertToInternalUnits(0.25, UnitTypeId.Meters);
                var placementShift = zeroVal;
                foreach (var data in parsed)
                {
                    placementShift = parsed.First(d => d.SpaceUniqueId == data.SpaceUniqueId) == data ? zeroVal : placementShift + gap;
                    var symbol = FamilyUtils.GetSymbol(doc, eqType, data.Name);
                    using var t = new Transaction(doc, "Equipment placing.");
                    t.Start();
                    symbol.Activate();
                    var room = cDoc.GetElement(data.SpaceUniqueId);
                    var placed = new List<FamilyInstance>();
                    if (data.Location == null)
                    {
                        var centre = ((LocationPoint)room.Element.Location).Point;
                        var level = GeometryUtils.GetLinkedLevelAtHeight(doc, importer.GetRoomBaseHeight(room));
                        for (double i = 0, angle = 0; i < data.Count; i++, angle += 360 / data.Count)
                            placed.Add(doc.Create.NewFamilyInstance(new XYZ(centre.X + placementShift * Math.Cos(angle * Math.PI / 180),
                                centre.Y + placementShift * Math.Sin(angle * Math.PI / 180), zeroVal), symbol, level, Autodesk.Revit.DB.Structure.StructuralType.NonStructural));
                    }
                    else
                    {
                        var level = GeometryUtils.GetLinkedLevelAtHeight(doc, importer.GetRoomBaseHeight(room));
                        var fi = doc.Create.NewFamilyInstance(new XYZ(data.Location.X, data.Location.Y,
                            UnitUtils.ConvertToInternalUnits(data.MarginFloor, UnitTypeId.Meters)), symbol, level, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                        fi.Location.Rotate(Line.CreateUnbound(data.Location, XYZ.BasisZ), data.Rotation + Math.PI);
                        placed.Add(fi);
                    }
                    foreach (var fi in placed)
                        foreach (var parameter in data.InstanceParameters.Where(p => p.IsInstanceParam))
                            parameter.AttachToElement(fi);
                    t.Commit();
                }
            }
        }
    }
}
