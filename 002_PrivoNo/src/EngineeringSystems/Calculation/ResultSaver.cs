/*
 * Writes calculation results back onto Revit elements. Instance parameters that EquipmentImporter
 * builds from a dynamic result are attached to an element, and a family instance can be switched
 * to another type of its own family by type name.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using PrivoNo.DB;
using PrivoNo.Equipment;
using PrivoNo.Parameters;

namespace PrivoNo.EngineeringSystems.Calculation
{
	internal class ResultSaver
	{
		public ResultSaver()
		{
		}

		public void ApplyResultToElement(dynamic parameters, Element element)
		{
			EquipmentImporter equipmentImporter = new EquipmentImporter();
			// Type parameters in the result are ignored, and each instance parameter is attached
			// to the single given element.
			foreach (CloudParameter parameter in ((System.Collections.Generic.List<CloudParameter>)equipmentImporter.GetParameters(parameters)).Where(delegate(CloudParameter parameter)
			{
				return parameter.IsInstanceParam;
			}))
			{
				parameter.AttachToElement(element);
			}
		}

		public void SetFamilyType(Element element, string typeName)
		{
			FamilyInstance familyInstance = element as FamilyInstance;
			// An element that is not a family instance is left unchanged without error.
			if (familyInstance == null)
			{
				return;
			}
			// Maps type names to types across the instance's family. ToDictionary throws if two
			// types share a name.
			var symbolsByName = familyInstance.Symbol.Family.GetFamilySymbolIds().Select(
				(ElementId symbolId) => element.Document.GetElement(symbolId) as FamilySymbol).ToDictionary(
				(FamilySymbol symbolInFamily) => (symbolInFamily as Element).Name);
			bool typeFound = false;
			foreach (System.Collections.Generic.KeyValuePair<string, FamilySymbol> keyValuePair in symbolsByName)
			{
				if (keyValuePair.Key == typeName)
				{
					familyInstance.Symbol = keyValuePair.Value;
					typeFound = true;
					break;
				}
			}
			// A name matching no type in the family raises an exception naming the type and the
			// element id.
			if (!typeFound)
			{
				throw new Exception(string.Format("Не удалось выставить тип \"{0}\" в элементе ID = {1}.", typeName, element.Id));
			}
		}
	}
}
