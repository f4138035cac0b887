/*
 * Reads and writes Revit parameters on elements, on an instance's type, and in a family document's
 * FamilyManager, finding them by name, by built-in id or by shared-parameter entry; it also binds
 * shared parameters to categories. Most setters return a bool, but the meaning differs: some
 * report only that the parameter was found, others whether the write succeeded. Most failed
 * lookups give false, 0.0 or an empty string instead of throwing. BindSharedParameterToCategory is
 * the only method here that opens a transaction.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using PrivoNo.Parameters;

namespace PrivoNo.Utils
{
	public static class ParameterUtils
	{
		public static bool SetFamilyInstanceParameter(FamilyInstance familyInstance, string parameter, double value)
		{
			// The value is written to the instance's type, so every instance of that type sees the
			// change; the first parameter with that name is written, and the result of Set is
			// ignored.
			IList<Parameter> parameters = ((Element)familyInstance.Symbol).GetParameters(parameter);
			if (parameters.Count > 0)
			{
				parameters.FirstOrDefault().Set(value);
				return true;
			}
			return false;
		}

		public static bool SetElementParameter(Element element, string parameter, double value)
		{
			foreach (Parameter elementParameter in element.Parameters)
			{
				// Name matching is exact and case-sensitive and stops at the first match; true
				// means a parameter was found, not that Set succeeded.
				if (elementParameter.Definition.Name.Equals(parameter))
				{
					elementParameter.Set(value);
					return true;
				}
			}
			return false;
		}

		public static bool SetElementParameter(Element element, string parameter, string value)
		{
			foreach (Parameter elementParameter in element.Parameters)
			{
				if (elementParameter.Definition.Name.Equals(parameter))
				{
					elementParameter.Set(value);
					return true;
				}
			}
			return false;
		}

		public static double GetElementParameterDouble(Element element, string parameter)
		{
			foreach (Parameter elementParameter in element.Parameters)
			{
				if (elementParameter.Definition.Name.Equals(parameter))
				{
					return elementParameter.AsDouble();
				}
			}
			// A missing parameter reads as 0.0, the same as a stored zero, so callers cannot tell
			// the two apart.
			return 0.0;
		}

		public static double GetElementBuiltInParameterDouble(Element element, BuiltInParameter parameter)
		{
			Parameter elementParameter = element.get_Parameter(parameter);
			if (elementParameter == null)
			{
				return 0.0;
			}
			return elementParameter.AsDouble();
		}

		public static string GetElementBuiltInParameterString(Element element, BuiltInParameter parameter)
		{
			Parameter elementParameter = element.get_Parameter(parameter);
			if (elementParameter == null)
			{
				return "";
			}
			return elementParameter.AsString();
		}

		public static bool SetParameterValue(this Element element, BuiltInParameter builtInParameter, double value)
		{
			Parameter parameter = element.get_Parameter(builtInParameter);
			// Returns false for a missing or read-only parameter, and otherwise whatever Set
			// reports.
			if (parameter == null || ((APIObject)parameter).IsReadOnly)
			{
				return false;
			}
			return parameter.Set(value);
		}

		public static bool SetParameterValue(Element element, BuiltInParameter builtInParameter, string value)
		{
			Parameter parameter = element.get_Parameter(builtInParameter);
			if (parameter == null)
			{
				return false;
			}
			if (((APIObject)parameter).IsReadOnly)
			{
				return false;
			}
			return parameter.Set(value);
		}

		public static bool SetParameterValueInFormula(FamilyManager familyManager, string familyParamName, string value)
		{
			FamilyParameter familyParameter = null;
			try
			{
				familyParameter = familyManager.get_Parameter(familyParamName);
			}
			catch
			{
			}
			// Unlike the FamilyManager Set overloads below, a read-only parameter here gives
			// false.
			if (familyParameter == null || ((APIObject)familyParameter).IsReadOnly)
			{
				return false;
			}
			familyManager.SetFormula(familyParameter, value);
			return true;
		}

		public static bool IsParameterExists(FamilyManager familyManager, string familyParamName)
		{
			// Unlike the setters, this call is not guarded, so an exception from get_Parameter
			// reaches the caller.
			return familyManager.get_Parameter(familyParamName) != null;
		}

		public static bool SetParameterValue(FamilyManager familyManager, string familyParamName, double value)
		{
			FamilyParameter familyParameter = null;
			try
			{
				familyParameter = familyManager.get_Parameter(familyParamName);
			}
			catch
			{
			}
			if (familyParameter == null)
			{
				return false;
			}
			// A read-only parameter is left unchanged but still yields true, so true means only
			// that the parameter exists.
			if (!((APIObject)familyParameter).IsReadOnly)
			{
				familyManager.Set(familyParameter, value);
			}
			return true;
		}

		public static bool SetParameterValue(FamilyManager familyManager, string familyParamName, string value)
		{
			FamilyParameter familyParameter = null;
			try
			{
				familyParameter = familyManager.get_Parameter(familyParamName);
			}
			catch
			{
			}
			if (familyParameter == null)
			{
				return false;
			}
			if (!((APIObject)familyParameter).IsReadOnly)
			{
				familyManager.Set(familyParameter, value);
			}
			return true;
		}

		public static bool SetParameterValue(Element element, DictCloudParameter cloudParameter, double value)
		{
			// The parameter is matched through the entry's Name with LookupParameter; true follows
			// a successful lookup, whatever Set returns.
			Parameter parameter = element.LookupParameter(cloudParameter.Name);
			if (parameter == null)
			{
				return false;
			}
			parameter.Set(value);
			return true;
		}

		public static bool SetParameterValue(Element element, DictCloudParameter cloudParameter, string value)
		{
			Parameter parameter = element.LookupParameter(cloudParameter.Name);
			if (parameter == null)
			{
				return false;
			}
			parameter.Set(value);
			return true;
		}

		public static void AssociateElementParameterToFamilyParameter(FamilyManager familyManager, string familyParamName, Element element, BuiltInParameter elementParamName)
		{
			Parameter parameter = null;
			try
			{
				// A null element does nothing, and both the association result and any exception
				// are discarded, so callers get no sign of failure.
				if (element != null)
				{
					parameter = element.get_Parameter(elementParamName);
					AssociateFamilyParameter(familyManager, familyParamName, parameter);
				}
			}
			catch
			{
			}
		}

		public static bool AssociateElementParameterToFamilyParameter(FamilyManager familyManager, string familyParamName, Element element, string elementParamName)
		{
			if (element == null)
			{
				return false;
			}
			Parameter parameter = element.LookupParameter(elementParamName);
			if (parameter == null)
			{
				return false;
			}
			return AssociateFamilyParameter(familyManager, familyParamName, parameter);
		}

		public static bool AssociateFamilyParameter(FamilyManager familyManager, string familyParamName, Parameter elementParam)
		{
			FamilyParameter familyParameter = null;
			try
			{
				familyParameter = familyManager.get_Parameter(familyParamName);
			}
			catch
			{
			}
			// Returns false when the family parameter or the element parameter is missing, or when
			// the association throws.
			if (!(familyParameter == null) && elementParam != null)
			{
				try
				{
					familyManager.AssociateElementParameterToFamilyParameter(elementParam, familyParameter);
				}
				catch
				{
					return false;
				}
				return true;
			}
			return false;
		}

		public static void BindSharedParameterToCategory(UIApplication app, List<BuiltInCategory> elementCategories, DictCloudParameter parameter, bool skipIfExist = false)
		{
			// A null or empty category list does nothing; otherwise the work runs in one
			// transaction on the active document, which AttachSharedParameter relies on because it
			// opens none itself.
			if (elementCategories != null && elementCategories.Count != 0)
			{
				using Transaction transaction = new Transaction(app.ActiveUIDocument.Document, "Binding shared parameter to category.");
				transaction.Start();
				CategorySet categorySet = app.Application.Create.NewCategorySet();
				foreach (BuiltInCategory elementCategory in elementCategories)
				{
					Category category = app.ActiveUIDocument.Document.Settings.Categories[elementCategory];
					categorySet.Insert(category);
				}
				AttachSharedParameter(app, new List<string> { parameter.Name }, categorySet, parameter.Group, parameter.IsInstanceParam, skipIfExist);
				transaction.Commit();
			}
		}

		public static void AttachSharedParameter(UIApplication app, List<string> sharedParameterNames, CategorySet cats, ForgeTypeId parameterGroup, bool asInstanceParam, bool skipIfExist)
		{
			BindingMap parameterBindings = app.ActiveUIDocument.Document.ParameterBindings;
			// A type binding is built first and replaced by an instance binding when
			// asInstanceParam is set; the same binding and group apply to every name.
			Binding binding = app.Application.Create.NewTypeBinding(cats);
			if (asInstanceParam)
			{
				binding = app.Application.Create.NewInstanceBinding(cats);
			}
			foreach (string sharedParameterName in sharedParameterNames)
			{
				if (((DefinitionBindingMap)parameterBindings).Contains(CloudSharedParameters.Instance.GetDefinition(sharedParameterName)))
				{
					if (skipIfExist)
					{
						// continue rather than break: a name that is already bound is skipped,
						// and the names after it are still bound.
						continue;
					}
					// ReInsert replaces the existing binding, so the parameter ends up bound to
					// exactly the categories in cats.
					parameterBindings.ReInsert(CloudSharedParameters.Instance.GetDefinition(sharedParameterName), binding, parameterGroup);
				}
				else
				{
					parameterBindings.Insert(CloudSharedParameters.Instance.GetDefinition(sharedParameterName), binding, parameterGroup);
				}
			}
		}
	}
}
