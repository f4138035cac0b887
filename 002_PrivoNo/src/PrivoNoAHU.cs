using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Newtonsoft.Json.Linq;
using PrivoNo.Settings;
using PrivoNo.Utils;

namespace PrivoNo
{
    /// <summary>
    /// Builds the family of an air handling unit chosen on the portal, loads it into the active
    /// project and lets the user place it.
    /// <para>
    /// The page sends the unit as a JSON object: the fields of <see cref="AHU"/>, plus a
    /// <c>sections</c> array of <see cref="Section"/> and a <c>connectors</c> array of
    /// <see cref="ConnectorSection"/>, e.g.
    /// <c>{"name": "AHU-1", "familyName": "", "drawBase": true, "supplyAirFlow": 5000, ...,
    /// "sections": [{"positionX": 0, "positionY": 0, "positionZ": 0, "length": 1200, "width": 900,
    /// "height": 800, "doNotDrawBase": false, ...}],
    /// "connectors": [{"type": "supply", "positionX": 0, "positionY": 450, "positionZ": 400,
    /// "width": 500, "height": 400, "normalX": -1, "normalY": 0, "normalZ": 0, ...}]}</c>.
    /// </para>
    /// <para>
    /// Positions and sizes are in millimetres, in the unit's own axes: a section's position is its
    /// corner with the least X, Y and Z, its length runs along X, its width along Y and its height
    /// along Z. A connector's position is the centre of its opening on a face of a section, and its
    /// normal points out of that face. The unit's other numbers are kept as the page sends them.
    /// </para>
    /// </summary>
    public class PrivoNoAHU
    {
        private const string TemplateFilePath = @"Files\AHU\template.rfa";
        private const string TempFilePath = @"Files\Tmp";

        /// <summary>
        /// Thickness of the base drawn under the sections, in millimetres.
        /// </summary>
        private const double BaseHeight = 100;

        /// <summary>
        /// Thickness of the plate each connector sits on, in millimetres.
        /// </summary>
        private const double ConnectorPlateThickness = 10;

        private Document _familyDoc;
        private AHU _ahu;
        private List<Section> _sections;
        private List<ConnectorSection> _connectors;

        /// <summary>
        /// Reads the unit out of the page's JSON, builds its family from the template, loads it
        /// into the active document and starts placing it.
        /// </summary>
        /// <param name="uiapp">The running Revit application.</param>
        /// <param name="ahuTypeId">The portal's id of the unit; nothing in the family needs it.</param>
        /// <param name="ahuFile">The unit as JSON, in the shape the class comment describes.</param>
        public void runPlugin(UIApplication uiapp, int ahuTypeId, string ahuFile)
        {
            JObject root = JObject.Parse(ahuFile);
            _ahu = root.ToObject<AHU>();
            _sections = root["sections"].ToObject<List<Section>>();
            _connectors = root["connectors"].ToObject<List<ConnectorSection>>();

            string baseFileLocation = RuntimeSettings.GetExecutingDirectory();
            string tmpPath = Path.Combine(baseFileLocation, TempFilePath);

            if (!Directory.Exists(tmpPath))
            {
                Directory.CreateDirectory(tmpPath);
            }

            string familyName = string.IsNullOrEmpty(_ahu.familyName) ? _ahu.name : _ahu.familyName;
            Document document = uiapp.ActiveUIDocument.Document;

            _familyDoc = uiapp.Application.OpenDocumentFile(Path.Combine(baseFileLocation, TemplateFilePath));

            try
            {
                using (Transaction t = new Transaction(_familyDoc, "Creating air handling unit family."))
                {
                    t.Start();

                    CreateGeometry();
                    AddParameters();

                    t.Commit();
                }
            }
            catch
            {
                _familyDoc.Close(false);
                throw;
            }

            // Saves and closes the family document before loading it.
            Family family = FamilyUtils.LoadFamilyToDoc(_familyDoc, Path.Combine(tmpPath, familyName + ".rfa"), document);
            FamilySymbol symbol = FamilyUtils.GetSymbol(document, family.Name, _ahu.name);

            using (Transaction t = new Transaction(document, "Activating air handling unit type."))
            {
                t.Start();

                if (!symbol.IsActive)
                {
                    symbol.Activate();
                }

                t.Commit();
            }

            try
            {
                uiapp.ActiveUIDocument.PromptForFamilyInstancePlacement(symbol);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // The user ended the placement; the family stays loaded.
            }
        }

        /// <summary>
        /// A box for each section, the base under the sections that want one, and a duct connector
        /// for each connector, on a plate of its own centred on its position.
        /// </summary>
        private void CreateGeometry()
        {
            foreach (Section section in _sections)
            {
                XYZ min = FromMillimeters(section.positionX, section.positionY, section.positionZ);
                XYZ max = min + FromMillimeters(section.length, section.width, section.height);
                CreateBox(min, max);
            }

            List<Section> baseSections = _sections.Where(s => !s.doNotDrawBase).ToList();

            if (_ahu.drawBase && baseSections.Count > 0)
            {
                XYZ min = FromMillimeters(
                    baseSections.Min(s => s.positionX),
                    baseSections.Min(s => s.positionY),
                    baseSections.Min(s => s.positionZ) - BaseHeight);
                XYZ max = FromMillimeters(
                    baseSections.Max(s => s.positionX + s.length),
                    baseSections.Max(s => s.positionY + s.width),
                    baseSections.Min(s => s.positionZ));
                CreateBox(min, max);
            }

            List<Extrusion> plates = _connectors.Select(CreateConnectorPlate).ToList();

            // Faces are read from the regenerated geometry.
            _familyDoc.Regenerate();

            for (int i = 0; i < _connectors.Count; i++)
            {
                CreateDuctConnector(_connectors[i], plates[i]);
            }
        }

        /// <summary>
        /// Extrudes the rectangle between the corners' Y and Z along X, from min.X to max.X.
        /// </summary>
        private Extrusion CreateBox(XYZ min, XYZ max)
        {
            XYZ origin = new XYZ(min.X, (min.Y + max.Y) / 2, (min.Z + max.Z) / 2);
            return CreateExtrusion(origin, XYZ.BasisX, max.Y - min.Y, max.Z - min.Z, max.X - min.X);
        }

        /// <summary>
        /// The plate of the connector's width and height that lies inside the face the connector
        /// sits on: its outer face is in that face, centred on the connector's position, the way
        /// the joiner's extrusions are centred on the pipe ends.
        /// </summary>
        private Extrusion CreateConnectorPlate(ConnectorSection connector)
        {
            XYZ position = FromMillimeters(connector.positionX, connector.positionY, connector.positionZ);
            XYZ normal = new XYZ(connector.normalX, connector.normalY, connector.normalZ).Normalize();
            double thickness = UnitConversionUtils.FromMillimeters(ConnectorPlateThickness);

            return CreateExtrusion(position - normal * thickness, normal,
                UnitConversionUtils.FromMillimeters(connector.width), UnitConversionUtils.FromMillimeters(connector.height), thickness);
        }

        /// <summary>
        /// Extrudes a width by height rectangle centred on the origin and square to the normal,
        /// along the normal by the depth. The width runs along normal × Z (normal × X when the
        /// normal is near vertical), the height square to the normal and the width.
        /// </summary>
        private Extrusion CreateExtrusion(XYZ origin, XYZ normal, double width, double height, double depth)
        {
            XYZ reference = Math.Abs(normal.Z) < 0.99 ? XYZ.BasisZ : XYZ.BasisX;
            XYZ halfWidth = normal.CrossProduct(reference).Normalize() * (width / 2);
            XYZ halfHeight = normal.CrossProduct(halfWidth).Normalize() * (height / 2);
            XYZ[] corners =
            {
                origin - halfWidth - halfHeight,
                origin + halfWidth - halfHeight,
                origin + halfWidth + halfHeight,
                origin - halfWidth + halfHeight,
            };

            CurveArray curveArray = new CurveArray();
            for (int i = 0; i < corners.Length; i++)
            {
                curveArray.Append(Line.CreateBound(corners[i], corners[(i + 1) % corners.Length]));
            }

            CurveArrArray profile = new CurveArrArray();
            profile.Append(curveArray);

            Plane plane = Plane.CreateByNormalAndOrigin(normal, origin);

            return _familyDoc.FamilyCreate.NewExtrusion(true, profile, SketchPlane.Create(_familyDoc, plane), depth);
        }

        /// <summary>
        /// Places the connector on the face of its plate through its position, and gives it the
        /// connector's width and height.
        /// </summary>
        private void CreateDuctConnector(ConnectorSection connector, Extrusion plate)
        {
            XYZ position = FromMillimeters(connector.positionX, connector.positionY, connector.positionZ);
            Face face = ThreeDFaceUtils.GetFacesByPoint(plate, position, 0.001)[0];

            ConnectorElement result = ConnectorElement.CreateDuctConnector(_familyDoc, GetDuctSystemType(connector.type),
                ConnectorProfileType.Rectangular, face.Reference);

            result.SetParameterValue(BuiltInParameter.CONNECTOR_WIDTH, UnitConversionUtils.FromMillimeters(connector.width));
            result.SetParameterValue(BuiltInParameter.CONNECTOR_HEIGHT, UnitConversionUtils.FromMillimeters(connector.height));
        }

        /// <summary>
        /// The unit's two air paths: "supply" and "exhaust"; any other type is other air.
        /// </summary>
        private static DuctSystemType GetDuctSystemType(string type)
        {
            switch (type)
            {
                case "supply":
                    return DuctSystemType.SupplyAir;
                case "exhaust":
                    return DuctSystemType.ExhaustAir;
                default:
                    return DuctSystemType.OtherAir;
            }
        }

        /// <summary>
        /// The template's type, renamed after the unit, carrying the unit's values as type
        /// parameters.
        /// </summary>
        private void AddParameters()
        {
            FamilyManager familyManager = _familyDoc.FamilyManager;
            familyManager.RenameCurrentType(_ahu.name);

            AddParameter(familyManager, nameof(AHU.series), GroupTypeId.IdentityData, _ahu.series);
            AddParameter(familyManager, nameof(AHU.code), GroupTypeId.IdentityData, _ahu.code);
            AddParameter(familyManager, nameof(AHU.manufacturer), GroupTypeId.IdentityData, _ahu.manufacturer);
            AddParameter(familyManager, nameof(AHU.fullNameForSpec), GroupTypeId.IdentityData, _ahu.fullNameForSpec);
            AddParameter(familyManager, nameof(AHU.weight), GroupTypeId.IdentityData, _ahu.weight);
            AddParameter(familyManager, nameof(AHU.phase), GroupTypeId.Mechanical, _ahu.phase);
            AddParameter(familyManager, nameof(AHU.voltage), GroupTypeId.Mechanical, _ahu.voltage);
            AddParameter(familyManager, nameof(AHU.supplyAirFlow), GroupTypeId.Mechanical, _ahu.supplyAirFlow);
            AddParameter(familyManager, nameof(AHU.exhaustAirFlow), GroupTypeId.Mechanical, _ahu.exhaustAirFlow);
            AddParameter(familyManager, nameof(AHU.supplyTotalPressure), GroupTypeId.Mechanical, _ahu.supplyTotalPressure);
            AddParameter(familyManager, nameof(AHU.exhaustTotalPressure), GroupTypeId.Mechanical, _ahu.exhaustTotalPressure);
            AddParameter(familyManager, nameof(AHU.supplyTotalPower), GroupTypeId.Mechanical, _ahu.supplyTotalPower);
            AddParameter(familyManager, nameof(AHU.exhaustTotalPower), GroupTypeId.Mechanical, _ahu.exhaustTotalPower);
            AddParameter(familyManager, nameof(AHU.currency), GroupTypeId.Data, _ahu.currency);
            AddParameter(familyManager, nameof(AHU.price), GroupTypeId.Data, _ahu.price);
        }

        private static void AddParameter(FamilyManager familyManager, string name, ForgeTypeId group, string value)
        {
            familyManager.Set(familyManager.AddParameter(name, group, SpecTypeId.String.Text, false), value);
        }

        private static void AddParameter(FamilyManager familyManager, string name, ForgeTypeId group, int value)
        {
            familyManager.Set(familyManager.AddParameter(name, group, SpecTypeId.Int.Integer, false), value);
        }

        private static void AddParameter(FamilyManager familyManager, string name, ForgeTypeId group, double value)
        {
            familyManager.Set(familyManager.AddParameter(name, group, SpecTypeId.Number, false), value);
        }

        private static XYZ FromMillimeters(double x, double y, double z)
        {
            return new XYZ(
                UnitConversionUtils.FromMillimeters(x),
                UnitConversionUtils.FromMillimeters(y),
                UnitConversionUtils.FromMillimeters(z));
        }
    }
}
