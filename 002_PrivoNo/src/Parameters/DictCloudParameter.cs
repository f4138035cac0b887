/*
 * A scenario parameter identified by a known code. Its name is the localized resource string keyed
 * by the code's name, and its value starts at the default for its type. Because the base
 * constructor looks that name up in the shared parameter file, the localized name must exist
 * there.
 */
using Autodesk.Revit.DB;

namespace PrivoNo.Parameters
{
    public class DictCloudParameter : OSFCloudParameter
    {
        public DictCloudParameter( CloudParameters code, CloudParameterTypes parameterType, ForgeTypeId group, bool isInstanceParam, bool isFormula = false )
            : base( Resources.Parameters.ResourceManager.GetString( code.ToString(), Resources.Parameters.Culture ), parameterType, isFormula )
        {
            _Code = code;
            _Group = group;
            _IsInstanceParam = isInstanceParam;
            _Value = CloudParameterUtils.GetDefaulParameterValueByValueType( CloudParameterUtils.ValueTypeByParameterType( parameterType ) );
        }
        /// <summary>
        /// The copy is rebuilt from code, type, group and scope, so it starts again with the
        /// default value.
        /// </summary>
        public override object Clone()
        {
            return new DictCloudParameter( _Code, _ParameterType, _Group, _IsInstanceParam, _IsFormula );
        }
    }
}
