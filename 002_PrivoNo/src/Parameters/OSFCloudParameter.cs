/*
 * A scenario parameter backed by the definition of the same name in the plugin's shared parameter
 * file. Construction throws when the file lacks that name.
 */
namespace PrivoNo.Parameters
{
    public class OSFCloudParameter : CloudParameter
    {
        public OSFCloudParameter( string name, CloudParameterTypes parameterType, bool isFormula = false )
            : base( name, parameterType, isFormula, true )
        {
            _Definition = CloudSharedParameters.Instance.GetDefinition( name );
        }
        public override object Clone()
        {
            return new OSFCloudParameter( _Name, _ParameterType, _IsFormula );
        }
    }
}
