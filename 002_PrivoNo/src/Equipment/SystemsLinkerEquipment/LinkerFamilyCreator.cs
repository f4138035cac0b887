/*
 * Builds a small pipe-joining Revit family on the fly and loads it into the pipes' project. It
 * opens a template family file and, in two transactions, draws two short cylinders at the pipes'
 * open ends, gives each a pipe connector, and adds the heating-terminal parameter set. The result
 * is saved into a temp folder beside the assembly, under a name no other process has locked. It is
 * then loaded into the project. The first pipe's open end sits at the family origin, and the
 * second is offset by the real gap between the ends, so an unrotated instance placed at the first
 * end puts both connectors on the pipe ends.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using System.IO;
using System.Reflection;
using PrivoNo.Parameters;
using PrivoNo.Settings;
using PrivoNo.Utils;

namespace PrivoNo.Equipment.SystemsLinkerEquipment
{
    public class LinkerFamilyCreator
    {
        private readonly Pipe _firstPipe;
        private readonly Pipe _secondPipe;
        private readonly UIApplication _uiApplication;

        private readonly Document _document;

        /// <summary>
        /// Holds the template family opened by CreateLinkerFamily. CreateGeometry, AddParameters
        /// and CreateExtrusion all work on it, so they only make sense between opening and closing
        /// it in that method.
        /// </summary>
        private Document _familyDoc;

        /// <summary>
        /// Both folders are resolved against the directory of the executing assembly, not the
        /// working directory.
        /// </summary>
        private const string TemplatePath = @"Files\AHU\";
        private const string TempFilePath = @"Files\Tmp\";
        private const string TemplateFileName = "template.rfa";
        /// <summary>
        /// The format slot takes the family number, e.g. 3 gives joiner_3.rfa, or a composite such
        /// as "3_0" when the plain name is locked.
        /// </summary>
        private const string ResultFileNameTemplate = "joiner_{0}.rfa";

        /// <summary>
        /// This is 10 mm in Revit's internal unit of feet (304.8 mm per foot), about 0.0328 ft, and
        /// it sets the depth of each cylinder.
        /// </summary>
        private const double Length = 10 / 304.8;

        public LinkerFamilyCreator(Pipe firstPipe, Pipe secondPipe, UIApplication uiApplication)
        {
            _firstPipe = firstPipe;
            _secondPipe = secondPipe;
            _uiApplication = uiApplication;
            // The family is loaded into the first pipe's document.
            _document = firstPipe.Document;
        }

        /// <summary>
        /// Opens the template, edits it, saves it and loads it into the pipes' document. The family
        /// document is closed without saving even when editing, saving or loading throws.
        /// </summary>
        public Family CreateLinkerFamily(int currentFamilyNumber)
        {
            // If the location has no directory part, the empty string makes the paths below
            // relative to the current directory.
            string baseFileLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ??
                                      string.Empty;
            string templateFilePath = Path.Combine(baseFileLocation, TemplatePath, TemplateFileName);
            string resultingSaveRootPath = Path.Combine(baseFileLocation, TempFilePath);

            if (!Directory.Exists(resultingSaveRootPath))
            {
                Directory.CreateDirectory(resultingSaveRootPath);
            }

            // The document is opened before the try, so the finally only runs once a document
            // exists.
            _familyDoc = _uiApplication.Application.OpenDocumentFile(templateFilePath);
            
            Family placedFamily = null;
            try
            {
                CreateGeometry();
                AddParameters();

                string resultSavingPath = GenerateAvailableResultPath(resultingSaveRootPath, currentFamilyNumber);
                SaveAsOptions saveAsOptions = new SaveAsOptions { OverwriteExistingFile = true, MaximumBackups = 1 };

                var resultLoadingPath = resultSavingPath;
                try
                {
                    _familyDoc.SaveAs(resultLoadingPath, saveAsOptions);
                }
                catch (Autodesk.Revit.Exceptions.FileAccessException)
                {
                    // fallback: try suffixed path
                    resultLoadingPath = GenerateRandomSuffixedPath(resultSavingPath);
                    // If the save still fails with a file-access error, one retry is made at a
                    // randomly suffixed name. A second failure propagates, and the finally still
                    // closes the family.
                    _familyDoc.SaveAs(resultLoadingPath, saveAsOptions);
                }

                // The returned Family is the one LinkerFamilyPlacer takes to place an instance.
                placedFamily = _familyDoc.LoadFamily(_document);
            }
            finally
            {
                _familyDoc?.Close(false);
            }

            return placedFamily;
        }

        /// <summary>
        /// Each pipe's open-end origin, facing direction and radius feed a circular profile at the
        /// family origin. Both cylinders and their connectors are created in one transaction, and
        /// the second cylinder is moved by the gap between the two ends.
        /// </summary>
        private void CreateGeometry()
        {
            var firstGeometryData = PipeDataHelper.GetPipeOpenConnectorGeometry(_firstPipe);
            var firstPointPosition = firstGeometryData.ConnectorOrigin;
            var firstPointDirection = firstGeometryData.ConnectorDirection;
            var firstPointRadius = firstGeometryData.ConnectorRadius;

            var secondGeometryData = PipeDataHelper.GetPipeOpenConnectorGeometry(_secondPipe);
            var secondPointPosition = secondGeometryData.ConnectorOrigin;
            var secondPointDirection = secondGeometryData.ConnectorDirection;
            var secondPointRadius = secondGeometryData.ConnectorRadius;

            var vectorBetween = secondPointPosition - firstPointPosition;

            XYZ firstPosition = XYZ.Zero;
            // The first end maps to the family origin, so the second end's family position is just
            // the offset between them. For example, ends at (5,2,0) and (5,2.1,0) put the second
            // at (0,0.1,0).
            XYZ secondPosition = firstPosition + vectorBetween;

            // Both profiles are built at the origin, and only the second is moved, after its
            // extrusion exists.
            var firstPlaneAndProfile = CreatePlaneAndProfile(XYZ.Zero, firstPointDirection, firstPointRadius);
            var secondPlaneAndProfile = CreatePlaneAndProfile(XYZ.Zero, secondPointDirection, secondPointRadius);

            using (Transaction trans = new Transaction(_familyDoc, "Create family geometry"))
            {
                trans.Start();

                Extrusion firstExtrusion = CreateExtrusion(firstPlaneAndProfile.Plane, firstPlaneAndProfile.Profile);
                Extrusion secondExtrusion = CreateExtrusion(secondPlaneAndProfile.Plane, secondPlaneAndProfile.Profile);

                ElementTransformUtils.MoveElement(this._familyDoc, secondExtrusion.Id, vectorBetween);

                // Both pipes must belong to a piping system, because a null MEPSystem makes the
                // cast yield null and SystemType throw.
                var firstPipeSystemType = ((PipingSystem)_firstPipe.MEPSystem).SystemType;
                var secondPipeSystemType = ((PipingSystem)_secondPipe.MEPSystem).SystemType;

                // Each connector goes on the cylinder face through the sketch-plane point, which
                // is the face at the pipe end. Its diameter is twice the pipe connector radius.
                ConnectorElement firstConnectorElement = CreatePipeConnectorForExtrusion(firstExtrusion, firstPosition, firstPipeSystemType, firstPointRadius * 2);
                ConnectorElement secondConnectorElement = CreatePipeConnectorForExtrusion(secondExtrusion, secondPosition, secondPipeSystemType, secondPointRadius * 2);

                firstConnectorElement.SetLinkedConnectorElement(secondConnectorElement);


                trans.Commit();
            }
        }

        /// <summary>
        /// Returns a plane through position whose normal is the normalized direction, plus a
        /// single-loop full circle of the given radius on it. The normal follows from the axes: x =
        /// d × r and y = d × x give x × y = d(x·x) − x(x·d) = d, since x is a unit vector
        /// perpendicular to d.
        /// </summary>
        private static (Plane Plane, CurveArrArray Profile) CreatePlaneAndProfile(XYZ position, XYZ direction, double radius)
        {
            XYZ dir = direction.Normalize();

            // The reference must not be near-parallel to dir, or the cross product collapses
            // toward zero. For example, a vertical dir (0,0,1) has |Z| = 1, so BasisX is used and
            // x becomes (0,1,0).
            XYZ reference = Comparers.IsLessThan(Math.Abs(dir.Z), 0.99, Constants.EPS)
                ? XYZ.BasisZ
                : XYZ.BasisX;

            XYZ xAxis = dir.CrossProduct(reference).Normalize();
            XYZ yAxis = dir.CrossProduct(xAxis).Normalize();

            // These are just two in-plane points for the three-point plane constructor.
            XYZ pointOnXAxis = position + xAxis;
            XYZ pointOnYAxis = position + yAxis;

            Plane plane = Plane.CreateByThreePoints(position, pointOnXAxis, pointOnYAxis);

            // Angles 0 to 2π give one closed circle centred on the plane origin, so a single curve
            // forms the whole loop.
            Arc arc = Arc.Create(plane, radius, 0, 2 * Math.PI);

            CurveArrArray profileCurveLoop = new CurveArrArray();
            CurveArray curveArray = new CurveArray();
            curveArray.Append(arc);
            profileCurveLoop.Append(curveArray);

            return (plane, profileCurveLoop);
        }

        private Extrusion CreateExtrusion(Plane plane, CurveArrArray profile)
        {
            var sketchPlane = SketchPlane.Create(_familyDoc, plane);
            // The solid runs Length from the sketch plane along the plane normal, which is the
            // connector direction. This leaves the face on the sketch plane at the pipe end.
            return _familyDoc.FamilyCreate.NewExtrusion(true, profile, sketchPlane, Length);
        }

        private ConnectorElement CreatePipeConnectorForExtrusion(Element extrusion, XYZ facePoint, PipeSystemType systemType, double diameter)
        {
            // 0.001 is the tolerance for a face passing through the point. The first match is
            // used, and an empty result makes the [0] index throw.
            var extrusionFaces = ThreeDFaceUtils.GetFacesByPoint(extrusion, facePoint, 0.001);
            var extrusionFace = extrusionFaces[0];

            ConnectorElement result = ConnectorElement.CreatePipeConnector(_familyDoc, systemType, extrusionFace.Reference);

            result.SetParameterValue(BuiltInParameter.CONNECTOR_DIAMETER, diameter);

            return result;
        }

        /// <summary>
        /// Adds the heating-terminal parameter set in one transaction. A parameter the family
        /// already has, matched by definition or by name, is skipped rather than duplicated.
        /// </summary>
        private void AddParameters()
        {
            using (Transaction t = new Transaction(_familyDoc, "Adding parameters to family."))
            {
                t.Start();

                var familyManager = _familyDoc.FamilyManager;



                foreach (var parameterName in EquipmentTypesDictionary.Instance[EquipmentTypes.ET_HEATING_HEATING_TERMINAL].Parameters)
                {
                    // This lookup sits outside the try, so a failure here leaves the loop and the
                    // using block disposes the uncommitted transaction.
                    var currentParameter = CloudParametersDictionary.Instance[parameterName];

                    try
                    {
                        // Skip if parameter already exists
                        if (familyManager.get_Parameter(currentParameter.Definition) != null ||
                            familyManager.get_Parameter(currentParameter.Name) != null)
                            continue;

                        // Any exception from attaching or setting one parameter is swallowed, so
                        // the remaining parameters are still added.
                        currentParameter.AttachToFamilyManager(familyManager);

                        // Only the equipment-type parameter gets a value, and that value is the
                        // enum member's name as a string.
                        if (parameterName == CloudParameters.HCP_EQUIPMENT_TYPE)
                        {
                            currentParameter.Set(nameof(EquipmentTypes.ET_HEATING_HEATING_TERMINAL));
                        }

                    }
                    catch (Exception)
                    {
                    }
                }

                t.Commit();
            }
        }

        /// <summary>
        /// A missing file counts as free, and an existing one is free only if it opens for
        /// exclusive read-write. Only IOException means locked; other errors, such as access
        /// denial, propagate.
        /// </summary>
        private static bool IsFileInUse(string filePath)
        {
            if (!File.Exists(filePath))
                return false;

            try
            {
                using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    // If we can open it with exclusive access, it's not in use
                }
                return false;
            }
            catch (IOException)
            {
                return true; // File is locked — probably in use
            }
        }

        /// <summary>
        /// Tries joiner_{n}.rfa, then joiner_{n}_0.rfa, joiner_{n}_1.rfa and so on, returning the
        /// first that is missing or unlocked; the loop has no upper bound. For example, n = 3 with
        /// joiner_3.rfa open elsewhere yields joiner_3_0.rfa.
        /// </summary>
        private static string GenerateAvailableResultPath(string filesFullPath, int currentFamilyNumber)
        {
            // 1. Try original path
            string resultFileName = string.Format(ResultFileNameTemplate, currentFamilyNumber);
            string resultSavingPath = Path.Combine(filesFullPath, resultFileName);

            if (!IsFileInUse(resultSavingPath))
                return resultSavingPath;

            // 2. Try numbered suffixes until a free path is found
            var numericPart = 0;
            while (true)
            {
                var subName = $"{currentFamilyNumber}_{numericPart}";
                resultFileName = string.Format(ResultFileNameTemplate, subName);
                resultSavingPath = Path.Combine(filesFullPath, resultFileName);

                if (!IsFileInUse(resultSavingPath))
                    return resultSavingPath;

                numericPart++;
            }
        }

        /// <summary>
        /// Appends a number from 1 to 20 to the base name and forces the .rfa extension. For
        /// example, Files\Tmp\joiner_3.rfa may become Files\Tmp\joiner_3_7.rfa.
        /// </summary>
        private static string GenerateRandomSuffixedPath(string basePath)
        {
            string? directory = Path.GetDirectoryName(basePath);
            if (directory == null) directory = String.Empty;

            string fileName = Path.GetFileNameWithoutExtension(basePath) ?? "family";
            int randomNumber = Random.Shared.Next(1, 21); // inclusive 1..20
            string newFileName = $"{fileName}_{randomNumber}.rfa";
            return Path.Combine(directory, newFileName);
        }
    }
}
