/*
 * Holds one scenario parameter value tagged with one of four value types: int, bool, double or
 * text. Every constructor, setter and Set overload records the type along with the value. Each As
 * getter throws unless the stored type matches, so a value must be read as the type last written.
 * Set(CloudParameterValue) copies another holder by its tag, and SetRevitParameterValue writes the
 * stored value into a Revit Parameter.
 */
using System;
using Autodesk.Revit.DB;

namespace PrivoNo.Parameters
{
    public class CloudParameterValue
    {
        /// <summary>
        /// The tag decides which backing field is current. Fields of other types keep their old
        /// contents after a switch and are not cleared.
        /// </summary>
        protected CloudParameterValueTypes _ValueType;

        public CloudParameterValueTypes ValueType
        {
            get
            {
                return _ValueType;
            }
        }
        protected int _AsInt = 0;

        public int AsInt
        {
            get
            {
                if ( _ValueType != CloudParameterValueTypes.INT )
                {
                    throw new Exception( "Can not get parameter value as integer." );
                }
                return _AsInt;
            }
            set
            {
                _ValueType = CloudParameterValueTypes.INT;
                _AsInt = value;
            }
        }
        public CloudParameterValue( int value )
        {
            AsInt = value;
        }
        public void Set( int value )
        {
            AsInt = value;
        }

        public bool AsBool
        {
            get
            {
                if ( _ValueType != CloudParameterValueTypes.BOOL )
                {
                    throw new Exception( "Can not get parameter value as bool." );
                }
                // Bools share the integer field. Any nonzero stored integer reads as true, while
                // the setter stores only 0 or 1.
                return _AsInt != 0;
            }
            set
            {
                _ValueType = CloudParameterValueTypes.BOOL;
                _AsInt = value ? 1 : 0;
            }
        }
        public CloudParameterValue( bool value )
        {
            AsBool = value;
        }
        public void Set( bool value )
        {
            AsBool = value;
        }

        protected double _AsDouble = 0L;

        public double AsDouble
        {
            get
            {
                if ( _ValueType != CloudParameterValueTypes.DOUBLE )
                {
                    throw new Exception( "Can not get parameter value as double." );
                }
                return _AsDouble;
            }
            set
            {
                _ValueType = CloudParameterValueTypes.DOUBLE;
                _AsDouble = value;
            }
        }
        public CloudParameterValue( double value )
        {
            AsDouble = value;
        }
        public void Set( double value )
        {
            AsDouble = value;
        }

        protected string _AsText = "";

        public string AsText
        {
            get
            {
                if ( _ValueType != CloudParameterValueTypes.TEXT )
                {
                    throw new Exception( "Can not get parameter value as text." );
                }
                // A null set through the setter stays in the field but reads back as an empty
                // string.
                if ( _AsText == null )
                {
                    return string.Empty;
                }
                return _AsText;
            }
            set
            {
                _ValueType = CloudParameterValueTypes.TEXT;
                _AsText = value;
            }
        }
        public CloudParameterValue( string value )
        {
            AsText = value;
        }
        public void Set( string value )
        {
            AsText = value;
        }

        public void Set( CloudParameterValue value )
        {
            // This reads the source's tag field directly. A tag not listed leaves this value
            // unchanged.
            switch ( value._ValueType )
            {
                case CloudParameterValueTypes.INT:
                    AsInt = value.AsInt;
                    break;
                case CloudParameterValueTypes.DOUBLE:
                    AsDouble = value.AsDouble;
                    break;
                case CloudParameterValueTypes.TEXT:
                    AsText = value.AsText;
                    break;
                case CloudParameterValueTypes.BOOL:
                    AsBool = value.AsBool;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The stored value is passed to Parameter.Set with no unit conversion. Revit therefore
        /// reads doubles as internal units.
        /// </summary>
        public void SetRevitParameterValue( Parameter param )
        {
            switch ( _ValueType )
            {
                case CloudParameterValueTypes.INT:
                    param.Set( _AsInt );
                    break;
                case CloudParameterValueTypes.DOUBLE:
                    param.Set( _AsDouble );
                    break;
                case CloudParameterValueTypes.TEXT:
                    param.Set( _AsText );
                    break;
                case CloudParameterValueTypes.BOOL:
                    // A bool is written as its 0/1 integer, the integer storage Revit uses for
                    // yes/no parameters.
                    param.Set( _AsInt );
                    break;
                default:
                    break;
            }
        }
    }
}
