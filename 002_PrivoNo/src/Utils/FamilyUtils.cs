/*
 * Finds family types by name, switches a family instance to another type of the same family, and
 * loads whole families or single types from files into a document, each load in its own
 * transaction. LoadFamilyToDoc first saves and closes an open family document so that the file on
 * disk can be loaded.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using PrivoNo.Equipment;
using PrivoNo.Resources;

namespace PrivoNo.Utils
{
	public static class FamilyUtils
	{
		public static FamilySymbol GetSymbol(Document document, string familyName, string symbolName)
		{
			// Names are compared with string.Equals, so matching is exact and case-sensitive; the
			// first family found wins, and null is returned when none matches.
			Family family = new FilteredElementCollector(document).OfClass(typeof(Family)).OfType<Family>()
				.FirstOrDefault((Family f) => ((Element)f).Name.Equals(familyName));
			if (family == null)
			{
				return null;
			}
			return (from id in family.GetFamilySymbolIds()
				select document.GetElement(id) into symbol
				select symbol).OfType<FamilySymbol>().FirstOrDefault((FamilySymbol symbol) => ((Element)symbol).Name.Equals(symbolName));
		}

		/// <summary>
		/// Returns false and leaves the instance untouched when its family has no type named
		/// requiredTypeName; pass useTransaction as false only when the caller already has a
		/// transaction open.
		/// </summary>
		public static bool ChangeFamilyType(Document document, Element element, string requiredTypeName, bool useTransaction)
		{
			FamilyInstance familyInstance = element as FamilyInstance;
			FamilySymbol symbol = GetSymbol(document, ((ElementType)familyInstance.Symbol).FamilyName, requiredTypeName);
			if (symbol != null)
			{
				if (useTransaction)
				{
					using Transaction transaction = new Transaction(document, "Changing family type (model).");
					transaction.Start();
					familyInstance.Symbol = symbol;
					transaction.Commit();
				}
				else
				{
					familyInstance.Symbol = symbol;
				}
				return true;
			}
			return false;
		}

		public static Family LoadFamilyToDoc(Document doc, string pathTofamilyDoc, Document docToLoad, bool appendTypes = true)
		{
			Family familyFound = null;
			SaveAsOptions saveAsOptions = new SaveAsOptions();
			FamilyLoadOption loadOptions = new FamilyLoadOption();
			saveAsOptions.OverwriteExistingFile = true;
			saveAsOptions.MaximumBackups = 1;
			// After this save and close, doc can no longer be used by the caller; the saved file
			// is what gets loaded below.
			doc.SaveAs(pathTofamilyDoc, saveAsOptions);
			doc.Close();
			if (!System.IO.File.Exists(pathTofamilyDoc))
			{
				throw new Exception(UnknownErrors.NoFamilyFileFound);
			}
			using Transaction transaction = new Transaction(docToLoad, "Loading family into document.");
			transaction.Start();
			if (appendTypes)
			{
				docToLoad.LoadFamily(pathTofamilyDoc, loadOptions, out familyFound);
			}
			else
			{
				docToLoad.LoadFamily(pathTofamilyDoc, out familyFound);
			}
			transaction.Commit();
			return familyFound;
		}

		public static FamilySymbol LoadSymbolToDoc(Document docToLoad, string familyFilePath, string typeName)
		{
			FamilySymbol symbolFound = null;
			FamilyLoadOption loadOptions = new FamilyLoadOption();
			using Transaction transaction = new Transaction(docToLoad, "Loading family into document.");
			transaction.Start();
			docToLoad.LoadFamilySymbol(familyFilePath, typeName, loadOptions, out symbolFound);
			transaction.Commit();
			return symbolFound;
		}
	}
}
