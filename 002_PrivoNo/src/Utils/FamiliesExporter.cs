/*
 * Exports each distinct family type and curtain wall type in the active 3D view to its own IFC
 * file, and records where every instance of that type sits. The static entry point checks the view
 * and asks for a folder. It then runs the family pass, the curtain wall pass and finally the JSON
 * write, and all of them share dictionaries keyed by type UniqueId. For each type, the first
 * instance found is isolated in the view inside a transaction, exported, and the change is rolled
 * back. Later instances of that type only add a location and a relative rotation. Export failures
 * become warnings that are shown at the end.
 */
using Autodesk.Revit.UI;
using PrivoNo.DB;
using PrivoNo.Library;
using PrivoNo.Library.Exceptions;
using PrivoNo.Utils;
using System.Diagnostics;
using System.IO;
using PrivoNo.Settings;
using System.Web;
using Newtonsoft.Json;
using PrivoNo.Interface;
using PrivoNo.Interface.Forms;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Serilog;

namespace PrivoNo.Utils
{
    class FamiliesExporter
    {
        /// <summary>
        /// Placement of one instance: its location point, and its rotation in radians relative to
        /// the first exported instance of the same type.
        /// </summary>
        private struct PointData
        {
            public Vector Location;
            public double Rotation;
        }

        private CloudDocument _Document;
        private ExportType _ExportType;
        /// <summary>
        /// A key exists only after that type's IFC export has succeeded; its list holds every
        /// placement of the type, including the first one.
        /// </summary>
        private Dictionary<string, List<PointData>> _ExportedFamilies;
        /// <summary>
        /// Holds the rotation of the instance whose export created the entry; it is the zero point
        /// for later instances of that type.
        /// </summary>
        private Dictionary<string, double> _InstanceRotations;
        /// <summary>
        /// Counts exported types, not instances; the final message shows this number.
        /// </summary>
        private int _ElementsCounter;
        /// <summary>
        /// Set to the folder chosen in the dialog; it stays null when the dialog is cancelled.
        /// </summary>
        private string _SavePath;
        /// <summary>
        /// Collects messages from failed exports; they are shown after the JSON file is written.
        /// </summary>
        private MessagesList _Warnings;

        public static async Task ExportFamilies(Autodesk.Revit.DB.Document document, ExportType exportType)
        {
            // The isolation and IFC export steps cast the active view to View3D, so any other view
            // is rejected before the dialog opens.
            if (document.ActiveView is not Autodesk.Revit.DB.View3D)
            {
                throw new Exception("View must be a 3D View.");
            }

            FamiliesExporter exporter = new(document, exportType);
            // If the dialog is cancelled, the save path stays null and nothing is exported.
            exporter.OpenFolderSelectionDialogAndSavePath();
            if (exporter._SavePath is null)
            {
                return;
            }
            // The family pass runs before the curtain pass, and both fill the same dictionaries;
            // the JSON is written only after both have finished.
            await exporter.ExportFamilies();
            await exporter.ExportCurtains();
            
            exporter.SavePlacementObject();
        }

        private FamiliesExporter(Autodesk.Revit.DB.Document document, ExportType exportType)
        {
            _Document = new CloudDocument(document);
            _ExportType = exportType;
            _ExportedFamilies = new Dictionary<string, List<PointData>>();
            _Warnings = new MessagesList();
            _InstanceRotations = new Dictionary<string, double>();
        }

        private void OpenFolderSelectionDialogAndSavePath()
        {
            // A save dialog is used to pick a folder: the prefilled file name is only a prompt,
            // and only the directory of the chosen path is kept.
            System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();
            dialog.FileName = 
                "Выберите папку для сохранения.";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _SavePath = Path.GetDirectoryName(dialog.FileName);
            }
        }

        private async Task ExportFamilies()
        {
            List<CloudElement> instances = _Document.GetElements(typeof(Autodesk.Revit.DB.FamilyInstance));

            int count = 0;
            foreach (CloudElement instanceElement in instances)
            {
                Log.Debug("Номер: " + (++count).ToString() + " из " + instances.Count);
                if (instanceElement.IsFamilyInstance)
                {
                    // Skips view-specific elements, instances without a total transform, and
                    // curtain panels, mullions or anything hosted on a curtain wall; curtain walls
                    // are exported as whole walls in the curtain pass.
                    if (instanceElement.Element.ViewSpecific ||
                        instanceElement.FamilyInstance.GetTotalTransform() is null ||
                        IsCurtainElement(instanceElement.FamilyInstance))
                    {
                        continue;
                    }
                    double rotation = 0;
                    Autodesk.Revit.DB.XYZ locationPoint = new Autodesk.Revit.DB.XYZ();
                    // A point-based instance gives its rotation directly. Otherwise the angle is
                    // measured around Z from -X to the instance's X axis, from 0 up to 2π; for
                    // example, an X axis pointing along +Y gives 3π/2.
                    if (instanceElement.FamilyInstance.Location is not null && instanceElement.FamilyInstance.Location is Autodesk.Revit.DB.LocationPoint)
                    {
                        Autodesk.Revit.DB.LocationPoint location = instanceElement.FamilyInstance.Location as Autodesk.Revit.DB.LocationPoint;
                        rotation = location.Rotation;
                        locationPoint = location.Point;
                    }
                    else
                    {
                        Autodesk.Revit.DB.Transform elementTransform = instanceElement.FamilyInstance.GetTransform();
                        rotation = Autodesk.Revit.DB.XYZ.BasisX.Negate().AngleOnPlaneTo(elementTransform.BasisX, Autodesk.Revit.DB.XYZ.BasisZ);
                        locationPoint = elementTransform.Origin;
                    }
                    // Only the first instance of a type triggers an IFC export. If that export
                    // fails, the type is not recorded, so the next instance of the same type tries
                    // again.
                    if (!_ExportedFamilies.ContainsKey(instanceElement.FamilyInstance.Symbol.UniqueId))
                    {
                        bool result = await CreateDocumentAndPlaceInstance(instanceElement);
                        if (!result)
                        {
                            continue;
                        }
                        _ExportedFamilies.Add(instanceElement.FamilyInstance.Symbol.UniqueId, new List<PointData>());
                        _InstanceRotations.Add(instanceElement.FamilyInstance.Symbol.UniqueId, rotation);
                        Log.Debug("Семейство: " + instanceElement.FamilyInstance.Symbol.Name);
                        ++_ElementsCounter;
                    }

                    // The stored rotation is the first instance's rotation minus this one's: with
                    // 0.5 and then 1.2 radians, the first entry gets 0 and the second gets -0.7.
                    _ExportedFamilies[instanceElement.FamilyInstance.Symbol.UniqueId].Add(new PointData
                    {
                        Location = new Vector(locationPoint),
                        Rotation = _InstanceRotations[instanceElement.FamilyInstance.Symbol.UniqueId] - (rotation)
                    });
                }
            }
        }

        private async Task ExportCurtains()
        {
            Log.Debug("Стены.");
            List<CloudElement> walls = _Document.GetElements(typeof(Autodesk.Revit.DB.Wall));

            int count = 0;
            foreach (CloudElement wallElement in walls)
            {
                Log.Debug("Номер: " + (++count).ToString() + " из " + walls.Count);
                // Only walls with a curtain grid are taken; plain walls are skipped.
                if (wallElement.Element is not Autodesk.Revit.DB.Wall wall || wall.CurtainGrid is null)
                {
                    continue;
                }
                double rotation = 0;
                Autodesk.Revit.DB.XYZ locationPoint = new Autodesk.Revit.DB.XYZ();
                // For a wall along a curve, the rotation is the angle around Z from -X to the
                // start-to-end direction, and the location is the midpoint at normalized parameter
                // 0.5. For example, a wall from (0,0) to (10,0) gives rotation π and location
                // (5,0).
                if (wallElement.Element.Location is not null && wallElement.Element.Location is Autodesk.Revit.DB.LocationCurve)
                {
                    Autodesk.Revit.DB.Curve curve = (wallElement.Element.Location as Autodesk.Revit.DB.LocationCurve).Curve;

                    Autodesk.Revit.DB.XYZ p1 = curve.GetEndPoint(0);
                    Autodesk.Revit.DB.XYZ p2 = curve.GetEndPoint(1);

                    rotation = Autodesk.Revit.DB.XYZ.BasisX.Negate().AngleOnPlaneTo((p2 - p1).Normalize(), Autodesk.Revit.DB.XYZ.BasisZ);
                    locationPoint = curve.Evaluate(0.5, true);

                }
                else
                {
                    Autodesk.Revit.DB.Transform elementTransform = wallElement.FamilyInstance.GetTransform();
                    rotation = Autodesk.Revit.DB.XYZ.BasisX.Negate().AngleOnPlaneTo(elementTransform.BasisX, Autodesk.Revit.DB.XYZ.BasisZ);
                    locationPoint = elementTransform.Origin;
                }
                // A wall is no family instance; it is keyed by its wall type.
                Autodesk.Revit.DB.Element wallType = wall.Document.GetElement(wall.GetTypeId());
                // As in the family pass, only the first wall of a type is exported, and a failed
                // export leaves the type unrecorded, so the next wall of that type tries again.
                if (!_ExportedFamilies.ContainsKey(wallType.UniqueId))
                {
                    bool result = await CreateDocumentAndPlaceInstance(wallElement);
                    if (!result)
                    {
                        continue;
                    }
                    _ExportedFamilies.Add(wallType.UniqueId, new List<PointData>());
                    _InstanceRotations.Add(wallType.UniqueId, rotation);
                    Log.Debug("Семейство: " + wallType.Name);
                    ++_ElementsCounter;
                }

                _ExportedFamilies[wallType.UniqueId].Add(new PointData
                {
                    Location = new Vector(locationPoint),
                    Rotation =  _InstanceRotations[wallType.UniqueId] - (rotation)
                });
            }
        }

        /// <summary>
        /// Writes PlacementData.json into the chosen folder and replaces any existing file with
        /// that name. Each key is a type UniqueId with .ifc appended, the same UniqueId given as
        /// the IFC file name, and each key holds an array of objects with location and rotation.
        /// </summary>
        private void SavePlacementObject()
        {
            JObject jsonObject = new JObject();

            foreach (KeyValuePair<string, List<PointData>> pointNode in _ExportedFamilies)
            {
                JArray points = new JArray();
                foreach (PointData point in pointNode.Value)
                {
                    JObject pointJsonObject = new JObject();
                    pointJsonObject["location"] = point.Location.ToJsonObject();
                    pointJsonObject["rotation"] = point.Rotation;
                    points.Add(pointJsonObject);
                }

                jsonObject.Add($"{pointNode.Key}.ifc", points);
            }

            File.WriteAllText(Path.Combine(_SavePath, "PlacementData.json"), jsonObject.ToString());

            // Warnings appear only after the file is written, so types that failed simply have no
            // entry in it.
            if (_Warnings.Count() > 0)
            {
                WarningWindow.OpenWarningWindow("Возникло одно или несколько предупреждений", _Warnings.GetText(), new OperationCanceledException(), WarningMode.DEFAULT_WARNING);
            }
            // The number reported is the count of exported types, not of placed instances.
            MessageWindow.Info("Северный Свет", "Семейства экспортированы. Количество: " + _ElementsCounter.ToString(), "");
        }

        private bool IsCurtainElement(Autodesk.Revit.DB.FamilyInstance instance)
        {
            if (instance is Autodesk.Revit.DB.Panel)
            {
                return true;
            }
            if (instance is Autodesk.Revit.DB.Mullion)
            {
                return true;
            }
            // Any instance hosted on a curtain wall counts here, not only panels and mullions.
            if (instance.Host is not null &&  instance.Host is Autodesk.Revit.DB.Wall)
            {
                if ((instance.Host as Autodesk.Revit.DB.Wall).CurtainGrid is not null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Turns any export exception into a warning with the element id and the message, and
        /// returns false, so the calling pass skips the type instead of stopping.
        /// </summary>
        private async Task<bool> CreateDocumentAndPlaceInstance(CloudElement instanceElement)
        {

            try
            {
                ExportDocumentToIFC(instanceElement);
            }
            catch (Exception ex)
            {
                _Warnings.Add(String.Format("Не удалось сохранить элемент ID = {0}. Причина: {1}", instanceElement.Id, ex.Message));
                return false;
            }
           
            
            return true;
        }

        private void ExportDocumentToIFC(CloudElement instanceElement)
        {
            // All view changes happen inside this transaction, which is rolled back after success
            // as well as failure, so the model is unchanged after each export.
            using (Autodesk.Revit.DB.Transaction transaction = new Autodesk.Revit.DB.Transaction(_Document.RevitDocument, "Export to IFC."))
            {
                try
                {
                    transaction.Start();

                    FailureHandler.CatchFailures(transaction);

                    Autodesk.Revit.DB.View3D view = _Document.RevitDocument.ActiveView as Autodesk.Revit.DB.View3D;
                    // Clearing any temporary hide/isolate first, then isolating this one element
                    // and making that permanent, leaves only this element visible; the view filter
                    // and the visible-elements options below rely on this.
                    view.DisableTemporaryViewMode(Autodesk.Revit.DB.TemporaryViewMode.TemporaryHideIsolate);
                    view.IsolateElementTemporary(instanceElement.ElementId);
                    view.ConvertTemporaryHideIsolateToPermanent();

                    Autodesk.Revit.DB.IFCExportOptions ifcOptions = new Autodesk.Revit.DB.IFCExportOptions();
                    ifcOptions.FilterViewId = view.Id;
                    ifcOptions.FileVersion = Autodesk.Revit.DB.IFCVersion.IFC4;
                    ifcOptions.AddOption("ExportIFCCommonPropertySets", true.ToString());
                    ifcOptions.AddOption("UseActiveViewGeometry", true.ToString());
                    ifcOptions.AddOption("VisibleElementsOfCurrentView", true.ToString());
                    ifcOptions.AddOption("TessellationLevelOfDetail", "0");
                    ifcOptions.AddOption("ActiveViewId", view.Id.ToString());
                    ifcOptions.AddOption("SitePlacement", "2");

                    // The file name is the UniqueId of the element's type, the same key used for
                    // its placements. A false result is turned into an exception so that the
                    // caller records a warning.
                    if (!_Document.RevitDocument.Export(_SavePath, instanceElement.Document.GetElement(instanceElement.Element.GetTypeId()).UniqueId, ifcOptions))
                    {
                        throw new Exception("Ошибка экспорта элемента в IFC.");
                    }
                    transaction.RollBack();
                }
                catch (Exception ex)
                {
                    // The transaction is rolled back before the exception is rethrown, so the
                    // caller's warning path sees the model as it was before.
                    transaction.RollBack();
                    throw ex;
                }
            }
        }
    }
}
