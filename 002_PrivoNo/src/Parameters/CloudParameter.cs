/*
 * Wraps one library parameter: a name, a parameter type that fixes its value type and units, a
 * current value, and optional links to a Revit family parameter or an element parameter. Attach
 * methods find or create the Revit parameter and push the stored value into it, while Connect
 * methods pull the Revit value into the object. Every Set overload checks the value type, stores
 * the value and then writes it through to whichever Revit parameter is attached, so a caller
 * attaches first and then sets. Doubles are kept in the units mapped from the parameter type and
 * converted to Revit internal units only when written.
 */
using PrivoNo.Library.Exceptions;
using PrivoNo.Resources;

namespace PrivoNo.Parameters
{
	public class CloudParameter : System.ICloneable
	{
		#region Поля
			/// <summary>
			/// The family manager and family parameter are set together by AttachToFamilyParameter
			/// and let value changes reach a family document; _Parameter is set by
			/// AttachToParameter or ConnectToParameter and receives changes made on an element.
			/// While these stay null the Update methods do nothing.
			/// </summary>
			protected Autodesk.Revit.DB.FamilyParameter _FamilyParameter;
			protected Autodesk.Revit.DB.FamilyManager _FamilyManager;
			protected Autodesk.Revit.DB.Parameter _Parameter;

			protected string _Name;
			/// <summary>
			/// Created in the constructor with the default for the value type of the parameter
			/// type; its ValueType is what the typed Set overloads check against.
			/// </summary>
			protected CloudParameterValue _Value;
			protected CloudParameterTypes _ParameterType;
			/// <summary>
			/// When set, the definition is tried before the name in every lookup and is required to
			/// add a missing parameter to a family; the constructor leaves it null.
			/// </summary>
			protected Autodesk.Revit.DB.ExternalDefinition _Definition;
			protected CloudParameters _Code;
			protected bool _IsFormula;
			/// <summary>
			/// New family parameters are added under this group, Data by default, and as instance
			/// or type parameters according to _IsInstanceParam, which also decides whether
			/// FindParameterInElement reads the element or its type.
			/// </summary>
			protected Autodesk.Revit.DB.ForgeTypeId _Group = Autodesk.Revit.DB.GroupTypeId.Data;
			protected bool _IsInstanceParam = true;
		#endregion

		/// <summary>
		/// Only name, type and flags are set; the value starts as the default for the value type
		/// derived from parameterType, so for a DOUBLE type the text, int and bool Set overloads
		/// throw.
		/// </summary>
		public CloudParameter ( string name, CloudParameterTypes parameterType, bool isFormula, bool isInstanceParam = true )
		{
			_Name = name;
			_ParameterType = parameterType;
			_IsFormula = isFormula;
			_Value = CloudParameterUtils.GetDefaulParameterValueByValueType(CloudParameterUtils.ValueTypeByParameterType(parameterType));
			_IsInstanceParam = isInstanceParam;
		}

		#region Свойства
			public string Name
			{
				get {
					return _Name;
				}
			}

			public CloudParameterValue Value
			{
				get {
					return _Value;
				}
			}

			public CloudParameterTypes ParameterType
			{
				get {
					return _ParameterType;
				}
			}

			public Autodesk.Revit.DB.ExternalDefinition Definition
			{
				get {
					return _Definition;
				}
			}
			
			public Autodesk.Revit.DB.ForgeTypeId Group
			{
				get {
					return _Group;
				}
			}

			public bool IsInstanceParam
			{
				get {
					return _IsInstanceParam;
				}
			}

			public CloudParameters Code
			{
				get {
					return _Code;
				}
			}

			public bool IsFormula
			{
				get {
					return _IsFormula;
				}
			}
		#endregion

		#region Методы
			public virtual object Clone ()
			{
				// The clone carries name, type, formula and instance flags, definition, group and a
				// copy of the value; code and attachments are not copied.
				CloudParameter clone = new CloudParameter(_Name, _ParameterType, _IsFormula, _IsInstanceParam);
				clone._Definition = _Definition;
				clone._Group = _Group;
				clone._Value.Set(_Value);
				return clone;
			}

			public override string ToString ()
			{
				return _Name;
			}

			/// <summary>
			/// These are the same units the conversion methods treat as the units of the stored
			/// double.
			/// </summary>
			public Autodesk.Revit.DB.ForgeTypeId GetRevitType()
			{
				return CloudParameterUtils.RevitInternalUnitsByParameterType(_ParameterType);
			}

			/// <summary>
			/// Вовзращает численное значение параметра, переведённое из Revit в другую систему указанных величин.
			/// </summary>
			/// <param name="requiredUnits">Требуемая система величин</param>
			public double ConvertValueTo(object requiredUnits)
			{
				// Any argument other than a ForgeTypeId, null included, ends in the
				// ArgumentException.
				if(requiredUnits is Autodesk.Revit.DB.ForgeTypeId unitTypeId) {
					return ConvertValueTo(unitTypeId);
				}

				throw new System.ArgumentException("Unknown value type.");
			}

			/// <summary>
			/// Вовзращает численное значение параметра, переведённое из Revit в другую систему указанных величин.
			/// </summary>
			/// <param name="requiredUnits">Требуемая система величин</param>
			public double ConvertValueTo(Autodesk.Revit.DB.ForgeTypeId requiredUnits)
			{
				if(_Value.ValueType != CloudParameterValueTypes.DOUBLE) {
					throw new System.Exception("Parameter value type is not double.");
				}

				// Converts from the stored units to the requested ones; if the parameter type maps
				// to millimeters, a stored 1500 asked for in meters gives 1.5.
				return Autodesk.Revit.DB.UnitUtils.Convert(_Value.AsDouble, GetRevitType(), requiredUnits);
			}

			public double ConvertDoubleValueToRevitInternalValue()
			{
				if(_Value.ValueType != CloudParameterValueTypes.DOUBLE) {
					throw new System.Exception("Value type must be double.");
				}

				Autodesk.Revit.DB.ForgeTypeId units = CloudParameterUtils.RevitInternalUnitsByParameterType(_ParameterType);

				// General marks a unitless value and passes unchanged; other units go to Revit
				// internal units, so 304.8 with millimeters becomes 1.0 internal feet.
				return units != Autodesk.Revit.DB.UnitTypeId.General
					? Autodesk.Revit.DB.UnitUtils.ConvertToInternalUnits(_Value.AsDouble, units)
					: _Value.AsDouble;
			}

			public double ConvertRevitInternalValueToDoubleValue()
			{
				// Reads the attached element parameter, so AttachToParameter or ConnectToParameter
				// must have run first.
				if(_Parameter == null)
					throw new System.Exception("No parameter to convert value.");
				return ConvertRevitInternalValueToDoubleValue(_Parameter);
			}

			public double ConvertRevitInternalValueToDoubleValue(Autodesk.Revit.DB.Parameter parameter)
			{
				return ConvertRevitInternalValueToDoubleValue(parameter.AsDouble());
			}

			public double ConvertRevitInternalValueToDoubleValue(double value)
			{
				Autodesk.Revit.DB.ForgeTypeId units = CloudParameterUtils.RevitInternalUnitsByParameterType(_ParameterType);

				// Inverse of ConvertDoubleValueToRevitInternalValue: 1.0 internal with millimeters
				// gives 304.8, and General values pass unchanged.
				return units != Autodesk.Revit.DB.UnitTypeId.General
					? Autodesk.Revit.DB.UnitUtils.ConvertFromInternalUnits(value, units)
					: value;
			}

			protected void UpdateRevitFamilyParameter()
			{
				// Does nothing until both family manager and family parameter are attached, so Set
				// calls on a detached object only change the stored value.
				if(_FamilyManager != null && _FamilyParameter != null) {
					// Formula parameters receive the value as formula text; INT and DOUBLE go in
					// as plain numbers, 5 as "5" and 2.5 as "2.5", and the double is written as
					// stored, without conversion to internal units.
					if(_IsFormula) {
						var formula = "";
						switch(_Value.ValueType) {
							case CloudParameterValueTypes.INT:
								formula = _Value.AsInt.ToString();
								break;

							case CloudParameterValueTypes.BOOL:
								formula = _Value.AsBool ? "1" : "0";
								break;

							case CloudParameterValueTypes.DOUBLE:
								// Formula text takes a point as the decimal separator whatever the
								// current culture.
								formula = _Value.AsDouble.ToString(System.Globalization.CultureInfo.InvariantCulture);
								break;

							case CloudParameterValueTypes.TEXT:
								formula = _Value.AsText;
								break;
						}

						// TEXT and BOOL replace the switch result: text A1 becomes if (1 = 1,
						// "A1", "A1"), and a bool becomes an if expression whose condition and
						// branches are all 1 = 1 for true or all 1 = 0 for false.
						if(_Value.ValueType == CloudParameterValueTypes.TEXT) {
							formula = string.Format("if (1 = 1, \"{0}\", \"{1}\")", _Value.AsText, _Value.AsText);
						} else if(_Value.ValueType == CloudParameterValueTypes.BOOL) {
							formula = _Value.AsBool ? "if (1 = 1, 1 = 1, 1 = 1)" : "if (1 = 0, 1 = 0, 1 = 0)";
						}

						_FamilyManager.SetFormula(_FamilyParameter, formula);
					} else {
						// Plain family parameters get the value itself: bools as 1 or 0, and
						// doubles converted to internal units first.
						switch(_Value.ValueType) {
							case CloudParameterValueTypes.INT:
								_FamilyManager.Set(_FamilyParameter, _Value.AsInt);
								break;

							case CloudParameterValueTypes.BOOL:
								_FamilyManager.Set(_FamilyParameter, _Value.AsBool == true ? 1 : 0);
								break;

							case CloudParameterValueTypes.DOUBLE:
								_FamilyManager.Set(_FamilyParameter, ConvertDoubleValueToRevitInternalValue());
								break;

							case CloudParameterValueTypes.TEXT:
								_FamilyManager.Set(_FamilyParameter, _Value.AsText);
								break;
						}
					}
				}
			}

			protected void UpdateRevitParameter()
			{
				if(_Parameter != null) {
					// A read-only parameter throws before anything is written to it; since the Set
					// overloads store the value and update the family parameter first, those
					// changes have already happened when this throws.
					if(_Parameter.IsReadOnly) {
						throw new ParameterIsReadOnlyException(string.Format("Parameter \"{0}\" is readonly.", _Name));
					}

					switch(_Value.ValueType) {
						case CloudParameterValueTypes.INT:
							_Parameter.Set(_Value.AsInt);
							break;

						case CloudParameterValueTypes.BOOL:
							_Parameter.Set(_Value.AsBool == true ? 1 : 0);
							break;

						case CloudParameterValueTypes.DOUBLE:
							_Parameter.Set(ConvertDoubleValueToRevitInternalValue());
							break;

						case CloudParameterValueTypes.TEXT:
							_Parameter.Set(_Value.AsText);
							break;
					}
				}
			}

			public void AttachToFamilyManager(Autodesk.Revit.DB.FamilyManager familyManager)
			{
				// Lookup order is definition, then name, then adding the definition; with neither
				// a match nor a definition the method returns without attaching, and later Set
				// calls then stay local.
				Autodesk.Revit.DB.FamilyParameter familyParameter = null;

				if(_Definition != null) {
					familyParameter = familyManager.get_Parameter(_Definition);
				}

				if(familyParameter == null) {
					familyParameter = familyManager.get_Parameter(_Name);
				}

				if(familyParameter == null) {
					if(_Definition == null) {
						return;
					} else {
						// AddParameter reads from the active shared parameter file, so the cloud
						// file is switched in for the call and the user's file restored
						// afterwards, also when AddParameter throws.
						CloudSharedParameters.Instance.SetCloudSPFFile();

						try {
							familyParameter = familyManager.AddParameter(_Definition, _Group, _IsInstanceParam);
						} finally {
							CloudSharedParameters.Instance.SetUserSPFFile();
						}
					}
				}

				// Reached with a found or newly added parameter; attaching writes the current
				// value into it at once.
				AttachToFamilyParameter(familyManager, familyParameter);
			}

			/// <summary>
			/// Same lookup as AttachToFamilyManager but a missing definition throws. A newly added
			/// parameter is captured in familyParameter, so a type parameter created here gets its
			/// value written.
			/// </summary>
			public void AttachParameterIfNotExist(Autodesk.Revit.DB.FamilyManager familyManager)
			{
				Autodesk.Revit.DB.FamilyParameter familyParameter = null;

				if(_Definition != null) {
					familyParameter = familyManager.get_Parameter(_Definition);
				}

				if(familyParameter == null) {
					familyParameter = familyManager.get_Parameter(_Name);
				}

				if(familyParameter == null) {
					if(_Definition == null) {
						throw new System.Exception(string.Format("No parameter definition for parameter \"{0}\".", _Name));
					} else {
						CloudSharedParameters.Instance.SetCloudSPFFile();

						try {
							familyParameter = familyManager.AddParameter(_Definition, _Group, _IsInstanceParam);
						} finally {
							CloudSharedParameters.Instance.SetUserSPFFile();
						}
					}
				}

				// For instance parameters the found or added parameter is neither stored nor
				// written, so the object stays detached from this family manager.
				if(!_IsInstanceParam) {
					AttachToFamilyParameter(familyManager, familyParameter);
				}
			}

			public void AttachToFamilyParameter(Autodesk.Revit.DB.FamilyManager familyManager, Autodesk.Revit.DB.FamilyParameter familyParameter)
			{
				// The pair is stored before the update because UpdateRevitFamilyParameter reads
				// these fields.
				_FamilyManager = familyManager;
				_FamilyParameter = familyParameter;

				UpdateRevitFamilyParameter();
			}

			public void AttachToParameter(Autodesk.Revit.DB.Parameter parameter)
			{
				// The parameter is stored after the formula check, so a failed attach leaves
				// _Parameter unset and later Set calls do not write to it.
				if(_IsFormula) {
					throw new System.Exception("Can not attach formula parameter to element.");
				}

				_Parameter = parameter;

				// Writes the stored value into the element, the opposite direction to
				// ConnectToParameter.
				UpdateRevitParameter();
			}

			public Autodesk.Revit.DB.Parameter FindParameterInElement(Autodesk.Revit.DB.Element element)
			{
				Autodesk.Revit.DB.Parameter parameter = null;

				// Instance parameters are read from the element itself, type parameters from its
				// element type; an element with no type gives a null elementType here, which ends
				// in the not-found exception below.
				if(_IsInstanceParam) {
					if(_Definition != null) {
						parameter = element.get_Parameter(_Definition);
					}

					if(parameter == null) {
						parameter = element.LookupParameter(_Name);
					}
				} else {
						Autodesk.Revit.DB.ElementId typeId = element.GetTypeId();

						Autodesk.Revit.DB.ElementType elementType = element.Document.GetElement(typeId) as Autodesk.Revit.DB.ElementType;

					if(_Definition != null) {
						parameter = elementType?.get_Parameter(_Definition);
					}

					if(parameter == null) {
						parameter = elementType?.LookupParameter(_Name);
					}
				}

				// The name lookup is a fallback for when the definition is missing or finds
				// nothing; the exception message gets the name and the integer value of the
				// element id.
				return parameter == null
					? throw new ParameterNotFoundException(string.Format(KnownErrors.ParameterDoesntExistInElement, _Name, element.Id.IntegerValue))
					: parameter;
			}

			public void AttachToElement(Autodesk.Revit.DB.Element element)
			{
				// Finds the parameter and writes the stored value into it; a formula parameter
				// throws in AttachToParameter.
				AttachToParameter(FindParameterInElement(element));
			}

			public void ConnectToParameter(Autodesk.Revit.DB.Parameter parameter)
			{
				// Unlike AttachToParameter this neither rejects formula parameters nor checks
				// read-only, and it copies the Revit value into _Value instead of writing; any
				// non-zero integer becomes true for a bool.
				_Parameter = parameter;

				switch(_Value.ValueType) {
					case CloudParameterValueTypes.INT:
						_Value.Set(_Parameter.AsInteger());
						break;

					case CloudParameterValueTypes.BOOL:
						_Value.Set(_Parameter.AsInteger() == 0 ? false : true);
						break;

					case CloudParameterValueTypes.DOUBLE:
						// ConvertRevitInternalValueToDoubleValue() reads _Parameter, so the field
						// has to be stored above first.
						_Value.Set(ConvertRevitInternalValueToDoubleValue());
						break;

					case CloudParameterValueTypes.TEXT:
						_Value.Set(_Parameter.AsString());
						break;
				}
			}

			public void ConnectToElement(Autodesk.Revit.DB.Element element)
			{
				ConnectToParameter(FindParameterInElement(element));
			}

			/// <summary>
			/// Устанавливает значение параметра
			/// </summary>
			/// <param name="value">Новое значение</param>
			public void Set(CloudParameterValue value)
			{
				if(value == null) {
					throw new System.Exception("Parameter value can not be null.");
				}

				// The type must match the current value's type, so this overload cannot change the
				// parameter's value type.
				if(value.ValueType != _Value.ValueType) {
					throw new System.Exception("Value type does not match with parameter value type.");
				}

				_Value = value;

				UpdateRevitFamilyParameter();
				UpdateRevitParameter();
			}

			/// <summary>
			/// Устанавливает значение параметра
			/// </summary>
			/// <param name="value">Новое значение</param>
			public void Set(double value, Autodesk.Revit.DB.ForgeTypeId unitTypeId = null)
			{
				if(_Value.ValueType != CloudParameterValueTypes.DOUBLE) {
					throw new System.Exception("Parameter value can not be double.");
				}

				if(unitTypeId != null) {
					// With a unit given, value is converted from that unit to the parameter's
					// units, so 1.5 in meters for a millimeter parameter is stored as 1500;
					// without one, value is taken as already in the parameter's units.
					value = Autodesk.Revit.DB.UnitUtils.Convert(value, unitTypeId, GetRevitType());
				} else {
					unitTypeId = Autodesk.Revit.DB.UnitTypeId.General;
				}

				_Value.AsDouble = value;

				UpdateRevitFamilyParameter();
				UpdateRevitParameter();
			}

			/// <summary>
			/// Устанавливает значение параметра
			/// </summary>
			/// <param name="value">Новое значение</param>
			public void Set(string value)
			{
				if(_Value.ValueType != CloudParameterValueTypes.TEXT) {
					throw new System.Exception("Parameter value can not be text.");
				}

				// No null check is made, so a null string is stored and passed on as it is.
				_Value.AsText = value;

				UpdateRevitFamilyParameter();
				UpdateRevitParameter();
			}

			/// <summary>
			/// Устанавливает значение параметра
			/// </summary>
			/// <param name="value">Новое значение</param>
			public void Set(int value)
			{
				if(_Value.ValueType != CloudParameterValueTypes.INT) {
					throw new System.Exception("Parameter value can not integer.");
				}

				_Value.AsInt = value;

				UpdateRevitFamilyParameter();
				UpdateRevitParameter();
			}

			/// <summary>
			/// Устанавливает значение параметра
			/// </summary>
			/// <param name="value">Новое значение</param>
			public void Set(bool value)
			{
				if(_Value.ValueType != CloudParameterValueTypes.BOOL) {
					throw new System.Exception("Parameter value can not be bool.");
				}

				_Value.AsBool = value;

				UpdateRevitFamilyParameter();
				UpdateRevitParameter();
			}

			/// <summary>
			/// Копирует значение параметра Revit в параметр библиотеки.
			/// </summary>
			/// <param name="param">Параметр Revit.</param>
			public void Set(Autodesk.Revit.DB.Parameter param)
			{
				// The branch is chosen by the value type derived from the parameter type, then the
				// typed Set overloads check it against the stored value's type and write the
				// result to any attached Revit parameter.
				switch(CloudParameterUtils.ValueTypeByParameterType(_ParameterType)) {
					case CloudParameterValueTypes.DOUBLE:
						double doubleValue = param.AsDouble();

						Autodesk.Revit.DB.ForgeTypeId units = CloudParameterUtils.RevitInternalUnitsByParameterType(_ParameterType);

						// Same conversion as ConvertRevitInternalValueToDoubleValue: internal
						// units are turned back into the parameter's units before Set, and General
						// values pass unchanged.
						if(units != Autodesk.Revit.DB.UnitTypeId.General) {
							Set(Autodesk.Revit.DB.UnitUtils.ConvertFromInternalUnits(doubleValue, units));
						} else {
							Set(doubleValue);
						}

						break;

					case CloudParameterValueTypes.INT:
						Set(param.AsInteger());
						break;

					case CloudParameterValueTypes.BOOL:
						// Any non-zero integer reads as true.
						Set(param.AsInteger() == 0 ? false : true);
						break;

					case CloudParameterValueTypes.TEXT:
						Set(param.AsString());
						break;
				}
			}
		#endregion
	}
}
