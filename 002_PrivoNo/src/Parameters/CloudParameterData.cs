using System;
using PrivoNo.Utils;
using Autodesk.Revit.DB;
using WinForms = System.Windows.Forms;

namespace PrivoNo.Parameters
{
    /// <summary>
    /// Класс данных для создания параметров сценария
    /// </summary>
    public class CloudParameterData
    {
        /// <summary>
        /// Used only when Code is HCP_NONE or the dictionary gives nothing for the code.
        /// </summary>
        public string Name;
        public CloudParameterTypes Type;
        public string Value;
        public CloudParameters Code;
        public bool IsFormula;

        /// <summary>
        /// Value is always a string. CreateParameter parses it by the value type of the resolved
        /// parameter.
        /// </summary>
        public CloudParameterData( string name, CloudParameterTypes type, string value, bool isFormula, CloudParameters code = CloudParameters.HCP_NONE )
        {
            Name = name;
            Type = type;
            Value = value;
            IsFormula = isFormula;
            Code = code;
        }
    }
    /// <summary>
    /// Вспомогательный класс для расширеня функционала класса CloudParameter, позволяющий добавлять параметры.
    /// </summary>
    public static class CloudParameterUtils
    {
        /// <summary>
        /// Every physical quantity is stored as a double. Any type not listed here throws, so each
        /// new enum member must be added.
        /// </summary>
        public static CloudParameterValueTypes ValueTypeByParameterType( CloudParameterTypes parameterType )
        {
            switch ( parameterType )
            {
                case CloudParameterTypes.length:
                case CloudParameterTypes.flow:
                case CloudParameterTypes.power:
                case CloudParameterTypes.powerDensity:
                case CloudParameterTypes.airFlowDensity:
                case CloudParameterTypes.pressure:
                case CloudParameterTypes.friction:
                case CloudParameterTypes.voltage:
                case CloudParameterTypes.temperature:
                case CloudParameterTypes.angle:
                case CloudParameterTypes.velocity:
                case CloudParameterTypes.mass:
                case CloudParameterTypes.@double:
                    return CloudParameterValueTypes.DOUBLE;
                case CloudParameterTypes.@int:
                    return CloudParameterValueTypes.INT;
                case CloudParameterTypes.@bool:
                    return CloudParameterValueTypes.BOOL;
                case CloudParameterTypes.text:
                    return CloudParameterValueTypes.TEXT;
            }
            throw new Exception( "Parameter type to value type conversion error." );
        }
        /// <summary>
        /// Unit for each parameter type. Anything not listed, including double, int, bool and text,
        /// falls back to General.
        /// </summary>
        public static ForgeTypeId RevitInternalUnitsByParameterType( CloudParameterTypes parameterType )
        {
            switch ( parameterType )
            {
                case CloudParameterTypes.length:
                    return UnitTypeId.Millimeters;
                case CloudParameterTypes.flow:
                    return UnitTypeId.CubicMetersPerHour;
                case CloudParameterTypes.power:
                    return UnitTypeId.Watts;
                case CloudParameterTypes.powerDensity:
                    return UnitTypeId.WattsPerSquareMeter;
                case CloudParameterTypes.airFlowDensity:
                    return UnitTypeId.LitersPerSecondSquareMeter;
                case CloudParameterTypes.pressure:
                    return UnitTypeId.Pascals;
                case CloudParameterTypes.friction:
                    return UnitTypeId.PascalsPerMeter;
                case CloudParameterTypes.voltage:
                    return UnitTypeId.Volts;
                case CloudParameterTypes.temperature:
                    return UnitTypeId.Celsius;
                case CloudParameterTypes.angle:
                    return UnitTypeId.DegreesMinutes;
                case CloudParameterTypes.velocity:
                    return UnitTypeId.MetersPerSecond;
                case CloudParameterTypes.mass:
                    return UnitTypeId.Kilograms;
            }
            return UnitTypeId.General;
        }
        /// <summary>
        /// Создать параметр, прикрепив его (дополнительно) к Revit-элементу и/или Revit-параметру.
        /// </summary>
        /// <param name="name">Имя параметра.</param>
        /// <param name="type">Тип параметра.</param>
        /// <param name="value">Строковое значение параметра.</param>
        /// <param name="isFormula">Является ли параметр формулой.</param>
        /// <param name="code">Код параметра, если он известный.</param>
        /// <param name="element">Revit-элемент, к которому пригнан параметр (если он прикрепляется).</param>
        /// <param name="parameter">Revit-параметр (к которому так же пригнан параметр сценария).</param>
        /// <param name="familyManager">Менеджер параметров Revit-семейства.</param>
        /// <param name="familyParameter">Параметр Revit-семейства.</param>
        /// <returns></returns>
        public static CloudParameter AttachParameter( string name, CloudParameterTypes type, string value, bool isFormula, CloudParameters code = CloudParameters.HCP_NONE, Element element = null, Parameter parameter = null, FamilyManager familyManager = null, FamilyParameter familyParameter = null )
        {
            return AttachParameter( new CloudParameterData( name, type, value, isFormula, code ), element, parameter, familyManager, familyParameter );
        }
        /// <summary>
        /// Создать параметр, прикрепив его (дополнительно) к Revit-элементу и/или Revit-параметру.
        /// </summary>
        /// <param name="code">Код параметра.</param>
        /// <param name="value">Строковое значение параметра.</param>
        /// <param name="element">Revit-элемент, к которому пригнан параметр (если он прикрепляется).</param>
        /// <param name="parameter">Revit-параметр (к которому так же пригнан параметр сценария).</param>
        /// <param name="familyManager">Менеджер параметров Revit-семейства.</param>
        /// <param name="familyParameter">Параметр Revit-семейства.</param>
        /// <returns></returns>
        public static CloudParameter AttachParameter( CloudParameters code, string value, Element element = null, Parameter parameter = null, FamilyManager familyManager = null, FamilyParameter familyParameter = null )
        {
            // The name is empty and the type is text, so the dictionary entry for the code has to
            // supply them. If the dictionary gives null, OSFCloudParameter fails and the result is
            // a nameless text parameter.
            return AttachParameter( new CloudParameterData( "", CloudParameterTypes.text, value, false, code ), element, parameter, familyManager, familyParameter );
        }
        /// <summary>
        /// Создать параметр, прикрепив его (дополнительно) к Revit-элементу и/или Revit-параметру.
        /// </summary>
        /// <param name="parameterData">Данные о параметре (используемый класс).</param>
        /// <param name="element">Revit-элемент, к которому пригнан параметр (если он прикрепляется).</param>
        /// <param name="parameter">Revit-параметр (к которому так же пригнан параметр сценария).</param>
        /// <param name="familyManager">Менеджер параметров Revit-семейства.</param>
        /// <param name="familyParameter">Параметр Revit-семейства.</param>
        /// <returns></returns>
        public static CloudParameter AttachParameter( CloudParameterData parameterData, Element element = null, Parameter parameter = null, FamilyManager familyManager = null, FamilyParameter familyParameter = null )
        {
            // Attachments run in this order: element, then Revit parameter, then family. Any
            // combination may be given.
            CloudParameter p = CreateParameter( parameterData );
            if ( element != null )
            {
                p.AttachToElement( element );
            }
            if ( parameter != null )
            {
                p.AttachToParameter( parameter );
            }
            // A family parameter is used only together with its manager. Without a manager it is
            // ignored.
            if ( familyManager != null && familyParameter != null )
            {
                p.AttachToFamilyParameter( familyManager, familyParameter );
            }
            else if ( familyManager != null )
            {
                p.AttachToFamilyManager( familyManager );
            }
            return p;
        }
        /// <summary>
        /// Создать параметр, без возможности прикрепления к Revit-елемнту и/или Revit-параметру.
        /// </summary>
        /// <param name="name">Имя параметра.</param>
        /// <param name="type">Тип параметра.</param>
        /// <param name="value">Строковое значение параметра.</param>
        /// <param name="isFormula">Является ли параметр формулой.</param>
        /// <param name="code">Код параметра, если он известный.</param>
        /// <returns></returns>
        public static CloudParameter CreateParameter( string name, CloudParameterTypes type, string value, bool isFormula, CloudParameters code = CloudParameters.HCP_NONE )
        {
            return CreateParameter( new CloudParameterData( name, type, value, isFormula, code ) );
        }
        /// <summary>
        /// Создать параметр, без возможности прикрепления к Revit-елемнту и/или Revit-параметру.
        /// </summary>
        /// <param name="code">Код параметра.</param>
        /// <param name="value">Строковое значение параметра.</param>
        /// <returns></returns>
        public static CloudParameter CreateParameter( CloudParameters code, string value )
        {
            return CreateParameter( new CloudParameterData( "", CloudParameterTypes.text, value, false, code ) );
        }
        /// <summary>
        /// Создать параметр, без возможности прикрепления к Revit-елемнту и/или Revit-параметру.
        /// </summary>
        /// <param name="parameterData">Данные о параметре (используемый класс).</param>
        /// <returns></returns>
        public static CloudParameter CreateParameter( CloudParameterData parameterData )
        {
            // Resolution order: the dictionary entry by code, then the bundled shared parameter
            // file by name, then a plain CloudParameter.
            CloudParameter p = null;
            if ( parameterData.Code != CloudParameters.HCP_NONE )
            {
                p = CloudParametersDictionary.Instance[parameterData.Code];
            }
            if ( p == null )
            {
                // Any failure here is swallowed so a local parameter is created instead. This
                // covers a name that is absent from the shared parameter file and a missing
                // bundled file.
                try
                {
                    p = new OSFCloudParameter( parameterData.Name, parameterData.Type );
                }
                catch
                {
                }
            }
            if ( p == null )
            {
                // The same fourth argument true that OSFCloudParameter passes is used whenever a
                // code was given. Parameters without a code omit it.
                if ( parameterData.Code == CloudParameters.HCP_NONE )
                {
                    p = new CloudParameter( parameterData.Name, parameterData.Type, parameterData.IsFormula );
                }
                else
                {
                    p = new CloudParameter( parameterData.Name, parameterData.Type, parameterData.IsFormula, true );
                }
            }
            // The type comes from the resolved parameter, not from parameterData.Type, so a
            // dictionary entry's own type decides how Value is parsed.
            switch ( ValueTypeByParameterType( p.ParameterType ) )
            {
                case CloudParameterValueTypes.INT:
                    // int.Parse throws on empty or non-numeric text and on values outside the int
                    // range.
                    p.Set( int.Parse( parameterData.Value ) );
                    break;
                case CloudParameterValueTypes.BOOL:
                    // Only "1" or "true" in any letter case counts as true, and anything else is
                    // false. A null Value throws here.
                    p.Set( parameterData.Value == "1" || parameterData.Value.ToLower() == "true" );
                    break;
                case CloudParameterValueTypes.DOUBLE:
                    p.Set( ScalarValueUtils.ConvertToDouble( parameterData.Value ) );
                    break;
                case CloudParameterValueTypes.TEXT:
                    p.Set( parameterData.Value );
                    break;
            }
            return p;
        }
        /// <summary>
        /// Zero-like starting value for each value type, e.g. 0.0 for DOUBLE and "" for TEXT. Any
        /// other value type throws.
        /// </summary>
        public static CloudParameterValue GetDefaulParameterValueByValueType( CloudParameterValueTypes valueType )
        {
            switch ( valueType )
            {
                case CloudParameterValueTypes.DOUBLE:
                    return new CloudParameterValue( 0d );
                case CloudParameterValueTypes.INT:
                    return new CloudParameterValue( 0 );
                case CloudParameterValueTypes.BOOL:
                    return new CloudParameterValue( false );
                case CloudParameterValueTypes.TEXT:
                    return new CloudParameterValue( "" );
            }
            throw new Exception( "Can not create default parameter value by value type." );
        }
    }
}
