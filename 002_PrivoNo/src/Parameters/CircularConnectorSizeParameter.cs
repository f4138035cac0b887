/*
 * Wraps the family parameter that sets the size of a round connector, so that a diameter given in
 * meters can be written to it whether the connector is sized by radius or by diameter.
 * GetParameter asks the connector which family parameter is tied to its radius, and falls back to
 * diameter if that lookup throws. It then resolves that parameter on the element, and SetDiameter
 * later converts the value and halves it when needed.
 */
using System;
using Autodesk.Revit.DB;
using PrivoNo.DB;
using PrivoNo.DB.EngineeringSystems;

namespace PrivoNo.Parameters
{
    internal class CircularConnectorSizeParameter
    {
        protected ConnectorSizeParameterType _Type;
        protected Parameter _Parameter;
        protected int _ParameterId;

        public static CircularConnectorSizeParameter GetParameter( CloudElement element, CloudConnector connector )
        {
            ConnectorSizeParameterType type;
            ElementId parameterId;
            try
            {
                // The radius link is tried first, and any exception switches to the diameter
                // lookup. A failure in that second lookup goes to the caller.
                parameterId = connector.GetAssociateFamilyParameterId( new ElementId( BuiltInParameter.CONNECTOR_RADIUS ) );
                type = ConnectorSizeParameterType.RADIUS;
            }
            catch
            {
                parameterId = connector.GetAssociateFamilyParameterId( new ElementId( BuiltInParameter.CONNECTOR_DIAMETER ) );
                type = ConnectorSizeParameterType.DIAMETER;
            }
            ParameterElement parameterElement = element.Element.Document.GetElement( parameterId ) as ParameterElement;
            Parameter parameter = element.Element.get_Parameter( parameterElement.GetDefinition() );
            return new CircularConnectorSizeParameter( type, parameter, parameterId.IntegerValue );
        }
        public ConnectorSizeParameterType Type
        {
            get { return _Type; }
        }
        public int ParameterId
        {
            get { return _ParameterId; }
        }
        public CircularConnectorSizeParameter( ConnectorSizeParameterType type, Parameter parameter, int parameterId )
        {
            _Type = type;
            _Parameter = parameter;
            _ParameterId = parameterId;
        }
        public void SetDiameter( double diameter )
        {
            // A read-only parameter throws before any conversion.
            if ( _Parameter.IsReadOnly )
            {
                throw new Exception( "Parameter is read only." );
            }
            // The value is rounded to 4 decimals in meters (0.1 mm). Example: a diameter of 0.11 m
            // on a radius parameter stores 0.055 m, which is about 0.1804 ft in internal units.
            diameter = Math.Round( diameter, 4 );
            _Parameter.Set( UnitUtils.ConvertToInternalUnits(
                ( _Type == ConnectorSizeParameterType.RADIUS ) ? diameter / 2d : diameter, UnitTypeId.Meters ) );
        }
    }
}
