/*
 * Wraps one Revit connector and works with the Z axis of its coordinate system, taken here as the
 * connector's direction. Angle turns the dot product of two such axes into degrees. SetDimensions
 * writes a round or rectangular size back to the owner element. For each size it asks
 * GetAssociatedParameter for the owner parameter that the family links to the built-in connector
 * parameter.
 */
using Autodesk.Revit.DB;
using System;
using PrivoNo.EngineeringSystems;
using PrivoNo.Equipment;

using PrivoNo.Parameters;
using PrivoNo.Utils;


namespace PrivoNo.DB.EngineeringSystems
{
    public class CloudConnector
    {
        protected Connector _Connector;
        /// <summary>
        /// Treats the dot product as the cosine of the angle between the two axes, since
        /// coordinate-system basis vectors have unit length.
        /// </summary>
        public static double Dot(CloudConnector A, CloudConnector B)
        {
            return A.X * B.X + A.Y * B.Y + A.Z * B.Z;
        }
        public static double Angle(CloudConnector A, CloudConnector B)
        {
            double dot = Dot(A, B);
            double angle = 0;
            // Clamps to the domain of Math.Acos, which returns NaN outside [-1, 1]; rounding can
            // push the dot of two parallel unit vectors just past 1.
            if (dot <= -1)
            {
                angle = Math.PI;
            }
            else if (dot >= 1)
            {
                angle = 0;
            }
            else
            {
                angle = Math.Acos(dot);
            }
            // Converts radians to degrees: a dot of 0 gives acos 0 = π/2, which is 90 degrees; a
            // dot of -1 (opposite axes) gives 180.
            return (180.0 / Math.PI) * angle;
        }
        public double X
        {
            get
            {
                return _Connector.CoordinateSystem.BasisZ.X;
            }
        }
        public double Y
        {
            get
            {
                return _Connector.CoordinateSystem.BasisZ.Y;
            }
        }
        public double Z
        {
            get
            {
                return _Connector.CoordinateSystem.BasisZ.Z;
            }
        }
        public Connector Connector
        {
            get { return _Connector; }
        }
        public CloudConnector(Connector connector)
        {
            _Connector = connector;
        }

        public ElementId GetAssociateFamilyParameterId(ElementId id)
        {
            // Throws rather than returning InvalidElementId, so callers only ever receive a real
            // parameter id.
            ElementId res = ((MEPFamilyConnectorInfo)_Connector.GetMEPConnectorInfo()).GetAssociateFamilyParameterId(id);
            if (res == ElementId.InvalidElementId)
            {
                throw new Exception($"There is no associated parameter.");
            }
            return res;
        }
        /// <summary>
        /// Достает угол, под которым коннекторы соединены между собой(в градусах).
        /// </summary>
        public double AngleTo(CloudConnector connector)
        {
            return Angle(this, connector);
        }

        /// <summary>
        /// The dimensions object is dynamic, so DimensionsType, DiameterNominal, Width and Height
        /// are resolved at run time and must exist on the passed object. A DimensionsType of 1
        /// takes the round path; any other value takes the rectangular one.
        /// </summary>
        public void SetDimensions(dynamic dimensions)
        {
            if (dimensions.DimensionsType == 1)
            {
                Parameter d = GetAssociatedParameter(BuiltInParameter.CONNECTOR_DIAMETER); //Dimension_Diameter_Parameter
                if (d != null)
                {
                    // Input is in meters and is converted to Revit internal units (feet): a 0.2 m
                    // diameter becomes about 0.656.
                    double diameter = UnitUtils.ConvertToInternalUnits((double)dimensions.DiameterNominal, UnitTypeId.Meters);
                    d.Set(diameter);
                }
                else
                {
                    // Falls back to the radius when the family links no diameter parameter; the
                    // radius is half the nominal diameter, so 0.2 m sets 0.1 m.
                    Parameter r = GetAssociatedParameter(BuiltInParameter.CONNECTOR_RADIUS); //Dimension_Radius_Parameter
                    if (r == null)
                        throw new Exception("Не удалось выставить размер коннектора у элемента ID = " + _Connector.Owner.Id.IntegerValue + ".");
                    double radius = UnitUtils.ConvertToInternalUnits((double)dimensions.DiameterNominal / 2.0, UnitTypeId.Meters);
                    r.Set(radius);
                }
            }
            else
            {
                // Both calls need the family to link the width and height parameters; otherwise
                // GetAssociatedParameter returns null.
                GetAssociatedParameter(BuiltInParameter.CONNECTOR_WIDTH).Set(UnitUtils.ConvertToInternalUnits((double)dimensions.Height, UnitTypeId.Meters)); //Dimension_End_Width_Parameter
                GetAssociatedParameter(BuiltInParameter.CONNECTOR_HEIGHT).Set(UnitUtils.ConvertToInternalUnits((double)dimensions.Width, UnitTypeId.Meters)); //Dimension_End_Height_Parameter
            }
        }

        /// <summary>
        /// Returns null when the family links no parameter to this built-in connector parameter, or
        /// when the linked id is not a ParameterElement.
        /// </summary>
        private Parameter GetAssociatedParameter(BuiltInParameter connectorParameter)
        {
            ElementId id = ((MEPFamilyConnectorInfo) _Connector.GetMEPConnectorInfo()).
                GetAssociateFamilyParameterId(new ElementId(connectorParameter));
            if (id == ElementId.InvalidElementId)
                return null;
            // Reads the document through the connector's owner, so a connector outside any system
            // works too.
            ParameterElement pElement = _Connector.Owner.Document.GetElement(id) as ParameterElement;
            if (pElement == null)
                return null;
            var def = pElement.GetDefinition() as InternalDefinition;
            // Looks the parameter up on the owner element by its internal definition, so Set
            // changes the owner's value.
            return _Connector.Owner.get_Parameter(def); 
        }
    }
}
