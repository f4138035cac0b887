/*
 * Applies a hydronic calculation result to an accessory of unrecognised kind by writing its
 * diameter and, where possible, switching it to a family type named after that size. The round
 * dimensions from the result are rounded, converted to internal units and millimetres, and stored
 * in the diameter parameter. The millimetre value is then matched against the names of the types
 * in the same family. Each outcome, including a missing parameter or no matching type, is reported
 * as a warning on the engineering system.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using PrivoNo.EngineeringSystems;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.Parameters;
using PrivoNo.Utils;

namespace PrivoNo.DB.EngineeringSystems.Hydronic
{
    public class UnknownSimpleAccessory : EngineeringSystemElement
    {
        public UnknownSimpleAccessory(Element element, EngineeringSystem engineeringSystem)
                : base(element, engineeringSystem)
        { }

        public override CloudElement SetCalculationResult(dynamic result, Boolean isFixedSize)
        {
            RoundDimensionsStructure dims = (RoundDimensionsStructure)DynamicTypeUtils.GetDimensionsProperty(result.Dimensions);
            // An empty round dimension means nothing was sized, so the element is left untouched.
            if (dims.CompareTo(DimensionsStructure.CreateEmptyDimensionsStructure
                    (DimensionsType.ROUND)) == 0)
                return this;

            // The metre value is rounded to three places first, so 0.0254 m becomes 0.025 m, which
            // converts to 25 mm and is later sought as DN_25.
            double resultDiameterFoot = UnitConversionUtils.FromMeters(Math.Round(dims.DiameterNominal, 3));
            double resultDiameterMillimeters = UnitConversionUtils.ToMillimeters(resultDiameterFoot);

            try
            {

                CloudParametersDictionary.Instance[CloudParameters.HCP_ELEMENT_DIAMETER].FindParameterInElement(Element).Set(resultDiameterFoot);

                _EngineeringSystem.Warnings.Add($"Для неизвестной арматуры ID = {_Element.Id.IntegerValue} записан параметр Диаметр элемента {resultDiameterMillimeters}.");
            }
            catch (Exception)
            {

                _EngineeringSystem.Warnings.Add($"Параметр Диаметр элемента у неизвестной арматуры ID = {_Element.Id.IntegerValue} не найден.");
            }
            FamilySymbol symbol = FamilyInstance.Symbol;

            // The DN must not run on into further digits, so "DN_25" does not match a name holding
            // "DN_250".
            FamilySymbol suitableSymbol = (from candidate in (FamilyInstance.Symbol.Family.GetFamilySymbolIds()).Select(i => Document.GetElement(i)).Cast<FamilySymbol>()
                                           where Regex.IsMatch(candidate.Name, $@"DN_{resultDiameterMillimeters.ToString("G")}(?!\d)")
                                           select candidate).ToArray().FirstOrDefault();

            // Only the first matching type is used, and nothing changes when that type is already
            // the current one.
            if (suitableSymbol != null && suitableSymbol.Name != symbol.Name)
            {
                Element.ChangeTypeId(suitableSymbol.Id);
                _EngineeringSystem.Warnings.Add($"Для неизвестной арматуры ID = {_Element.Id.IntegerValue} изменен тип на {suitableSymbol.Name}.");
            }
            else if (suitableSymbol == null)
            {
                _EngineeringSystem.Warnings.Add($"Для неизвестной арматуры ID = {_Element.Id.IntegerValue} не найден подходящий тип, содержащий в имени DN_{resultDiameterMillimeters.ToString("G")}.");

            }
            return this;
        }

    }
}
