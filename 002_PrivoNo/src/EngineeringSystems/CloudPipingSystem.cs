/*
 * Registers Revit pipe and flexible-pipe types in the calculation model held by _calculator. For
 * each pipe type, AddPipeType reads every segment routing rule and adds one series of round sizes
 * per rule. Each size gets local-loss constraints from HydronicSettings rows, using rows for the
 * type's name first and rows for all types only as a fallback. AddFlexPipeSegment builds one
 * series for a flexible type from a fixed diameter list, using all-types rows only. Pipe types and
 * flexible types are tracked in separate id sets. Roughness and thermal conductivity come from
 * each segment, with a default conductivity when no usable thermal data is found.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using Autodesk.Revit.DB.Plumbing;
using System.Linq;
using Newtonsoft.Json.Linq;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.EngineeringSystems.MEPSystemsWrappers;
using PrivoNo.Library.Exceptions;
using PrivoNo.Parameters;
using PrivoNo.Resources;
using PrivoNo.Settings;
using PrivoNo.Utils;
using PrivoNo.DB.EngineeringSystems;

namespace PrivoNo.EngineeringSystems
{
    /// <summary>
    /// Base for piping systems whose calculation model is built in _calculator; LineTypesIds and
    /// LineSegmentsIds keep each Revit type from being added twice.
    /// </summary>
    public abstract class CloudPipingSystem : EngineeringSystem
    {
        public CloudPipingSystem(UIApplication app, CalculationType calculationType) : base(app, calculationType)
        {
        }

        /// <summary>
        /// Добавляет новый тип трубы в расчетную модель системы _calculator, если такого не существовало.
        /// </summary>
        /// <param name="lineType">Тип линии, который ставится в MEPSystem.</param>
        protected internal void AddPipeType(MEPCurveType lineType)
        {
            var id = lineType.Id.IntegerValue;
            // Add returns false when the id is already recorded, so a type met again on another
            // pipe changes nothing in the model.
            if (!LineTypesIds.Add(id))
            {
                return;
            }

            // The type entry is added before any series, because the series below refer to it by
            // the same id; every line type is registered as round.
            _calculator.AddDuctSegmentType(id, lineType.Name, DimensionsType.ROUND);
            if (!(lineType is PipeType pipeType))
            {
                return; // если линия, все готово для создания расчетной модели, выходим.
            }

            var ruleManager = pipeType.RoutingPreferenceManager;
            // Only the Segments rule group is read, and each rule adds its own series under this
            // type id. For example, a type with three segment rules adds three series.
            var numberOfRules = ruleManager.GetNumberOfRules(RoutingPreferenceRuleGroupType.Segments);
            for (var i = 0; i < numberOfRules; i++)
            {
                var rule = ruleManager.GetRule(RoutingPreferenceRuleGroupType.Segments, i);
                // The rule's part must be a PipeSegment, otherwise the cast throws
                // InvalidCastException.
                var segment = (PipeSegment)RevitDocument.GetElement(rule.MEPPartId);
                // Only the first criterion of each rule sets the size range.
                var criterion = (PrimarySizeCriterion)rule.GetCriterion(0);
                var segmentDimensions = GetSegmentDimensionsForType(pipeType, segment, criterion);
                var thermalConductivity = GetThermalConductivity(pipeType, segment);
                // A roughness of zero or less throws here and ends the loop for the remaining
                // rules.
                var roughness = GetRoughness(segment);
                // Each series is named after the segment, not the pipe type.
                _calculator.AddDuctSegmentSeries(segment.Name, id, segmentDimensions, roughness, thermalConductivity);
            }
        }

        /// <summary>
        /// Builds the size table for one segment. Each size inside the rule's range that is marked
        /// for sizing becomes a round dimension, keyed to its local-loss constraints.
        /// </summary>
        private Dictionary<DimensionsStructure, Dictionary<string, DoubleConstraint>> GetSegmentDimensionsForType(MEPCurveType lineType, PipeSegment segment, PrimarySizeCriterion criterion)
        {
            Dictionary<DimensionsStructure, Dictionary<string, DoubleConstraint>> segmentDimensions =
                new Dictionary<DimensionsStructure, Dictionary<string, DoubleConstraint>>();
            // Both bounds are inclusive within EPS, and sizes with UsedInSizing false are dropped
            // even when in range. For example, a range of 15 to 50 mm keeps the 15 and 50 mm sizes
            // themselves.
            var validSizes = segment.GetSizes()
                .Where(s => s.NominalDiameter.IsGreaterOrEqual(criterion.MinimumSize, Constants.EPS)
                            && s.NominalDiameter.IsLessOrEqual(criterion.MaximumSize, Constants.EPS)
                            && s.UsedInSizing);
            foreach (MEPSize size in validSizes)
            {
                // Revit internal lengths are converted to metres; the nominal, inner and outer
                // diameters become dn, di and d.
                var dn = size.NominalDiameter.ConvertFromInternalUnits(UnitTypeId.Meters, false);
                var di = size.InnerDiameter.ConvertFromInternalUnits(UnitTypeId.Meters, false);
                var d = size.OuterDiameter.ConvertFromInternalUnits(UnitTypeId.Meters, false);

                DimensionsStructure dimension = DimensionsStructure
                    .CreateDimensionsStructure(DimensionsType.ROUND, dn, di, d);

                Dictionary<string, DoubleConstraint> localLosses;
                // The nominal diameter is passed in metres; TryGetDimensionSettings converts it to
                // millimetres.
                if (TryGetDimensionSettings(lineType, dn, out var settings))
                {
                    localLosses = settings.Value;
                }
                else
                {
                    // A size with no matching settings row is still added, with empty constraints.
                    localLosses = new Dictionary<string, DoubleConstraint>();
                }

                segmentDimensions.Add(dimension, localLosses);
            }
            return segmentDimensions;
        }

        /// <summary>
        /// Добавляет новый тип гибкой трубы в расчетную модель системы _calculator, если такого не существовало.
        /// </summary>
        /// <param name="pipe">Гибкая труба.</param>
        public void AddFlexPipeSegment(FlexPipe pipe)
        {
            // Flexible types are tracked in LineSegmentsIds, apart from LineTypesIds, and no
            // separate type entry is added. The series at the end carries the flexible type id.
            var id = pipe.FlexPipeType.Id.IntegerValue;
            if (!LineSegmentsIds.Add(id))
            {
                return;
            }

            var roughness = pipe.FlexPipeType
                .Roughness
                .ConvertFromInternalUnits(UnitTypeId.Meters, false);

            // Candidate sizes in metres. Each becomes a round dimension whose nominal, inner and
            // outer diameters are equal.
            List<double> diameters = new List<double>
            {
                0.006, 0.00635, 0.008, 0.00952,
                0.010, 0.012, 0.0127, 0.0135, 0.015,
                0.01588,  0.016,0.018,  0.01905,
                0.020, 0.022, 0.02222, 0.025, 0.0254,
                0.02858, 0.030,  0.03175, 0.032,
                0.03492,  0.0381,0.040,  0.0413,
                0.050, 0.063, 0.065, 0.070, 0.075, 
                0.08, 0.09, 0.1, 0.11, 0.125, 0.14,
                0.15, 0.16, 0.18, 0.20, 0.225,
                0.25, 0.28, 0.30,  0.315, 0.350,
                0.355, 0.4, 0.45, 0.5, 0.56,
                0.6, 0.63, 0.71, 0.75,
                0.8, 0.9,  1.0,  1.05,
                1.2,  1.4, 1.6
            };

            var segmentDimensions =
                new Dictionary<DimensionsStructure, Dictionary<string, DoubleConstraint>>();

            foreach (var diameter in diameters)
            {
                DimensionsStructure dimension = DimensionsStructure
                                            .CreateDimensionsStructure(
                                            DimensionsType.ROUND,
                                            diameter,
                                            diameter,
                                            diameter);
                // Every size starts with empty constraints, so it stays in the table even when no
                // settings row applies.
                segmentDimensions.Add(dimension, new Dictionary<string, DoubleConstraint>());
                // Only rows for all types apply here; the first row whose diameter in mm is at or
                // above this diameter wins, e.g. 0.02 m is compared as 20 mm.
                foreach (var setting in HydronicSettings
                    .Where(s => s.Key.PipeSegmentName == Labels.AllTypes || s.Key.PipeSegmentName == string.Empty))
                {
                    if (setting.Key.Diameter.IsGreaterOrEqual(diameter * 1000, Constants.EPS))
                    {
                        segmentDimensions[dimension] = setting.Value;
                        break;
                    }
                }
            }
            // Flexible pipes always get the default thermal conductivity; no material is read for
            // them.
            _calculator.AddDuctSegmentSeries(pipe.FlexPipeType.Name, pipe.FlexPipeType.Id.IntegerValue, segmentDimensions, roughness, Constants.ES_DEFAULT_PIPE_THERMNAL_CONDUCTIVITY);
        }

        /// <summary>
        /// Returns the segment material's thermal conductivity in W/(m·K), or the default when none
        /// can be read.
        /// </summary>
        private double GetThermalConductivity(MEPCurveType lineType, Segment segment)
        {
            var thermalConductivity = Constants.ES_DEFAULT_PIPE_THERMNAL_CONDUCTIVITY; //по умолчанию для пластика
            // The segment's material is tried first; if it is not a Material, the type's pipe
            // material parameter is used instead.
            var material = _RevitUIDocument.Document.GetElement(segment.MaterialId) as Material
                ?? RevitDocument.GetElement(lineType.get_Parameter(BuiltInParameter.PIPE_MATERIAL_PARAM).AsElementId()) as Material;
            if (material != null)
            {
                if (_RevitUIDocument.Document.GetElement(material.ThermalAssetId) is PropertySetElement pse)
                {
                    ThermalAsset ta = pse.GetThermalAsset();
                    // Only a solid thermal asset with a positive conductivity replaces the
                    // default; any other asset, or a zero value, keeps it.
                    if (ta.ThermalMaterialType == ThermalMaterialType.Solid
                        && ta.ThermalConductivity.IsGreaterThan(0, Constants.EPS))
                    {
                        thermalConductivity = UnitUtils.ConvertFromInternalUnits(ta.ThermalConductivity, UnitTypeId.WattsPerMeterKelvin);
                    }
                }
            }
            else
            {
                // This warning is added only when neither source yields a material. A material
                // without a usable thermal asset keeps the default without a warning.
                _Warnings.Add(string.Format(KnownErrors.MaterialHaveNotBeenParsed, segment.Name));
            }
            return thermalConductivity;
        }

        private static double GetRoughness(Segment segment)
        {
            // The value is converted to metres; a segment with zero roughness cannot be
            // calculated, so it stops the import with a known error.
            var roughness = segment.Roughness.ConvertFromInternalUnits(UnitTypeId.Meters, false);
            if (roughness.IsLessOrEqual(0, Constants.EPS))
            {
                throw new KnownErrorException(KnownErrors.RoughnessMustBeMoreThanZero, "");
            }
            return roughness;
        }

        /// <summary>
        /// Finds local-loss constraints for one nominal diameter. Rows for this type name are
        /// searched first; all-types or unnamed rows are used only when none of the type's rows
        /// fits.
        /// </summary>
        private bool TryGetDimensionSettings(MEPCurveType pipeType, double nominalDiameter, out KeyValuePair<RowSettingsKeyModel, Dictionary<string, DoubleConstraint>> setting)
        {
            // Settings rows store diameters in millimetres. For example, a dn of 0.025 m is
            // compared as 25.
            var diameterInMillimeters = nominalDiameter * 1000;
            // On false, the out value stays this default pair.
            setting = new KeyValuePair<RowSettingsKeyModel, Dictionary<string, DoubleConstraint>>();
            // A row applies when its diameter is at or above the size, so each row acts as an
            // upper bound. For example, rows of 20 and 50 mm leave only the 50 mm row for a 25 mm
            // size.
            var applicableSettings = HydronicSettings
                  .Where(s => s.Key.PipeSegmentName == pipeType.Name &&
                   s.Key.Diameter.IsGreaterOrEqual(diameterInMillimeters, Constants.EPS)).ToArray();
            if (applicableSettings.Length == 0)
            {
                applicableSettings = HydronicSettings
                   .Where(s => (s.Key.PipeSegmentName == Labels.AllTypes || s.Key.PipeSegmentName == string.Empty) &&
                   s.Key.Diameter.IsGreaterOrEqual(diameterInMillimeters, Constants.EPS)).ToArray();
            }
            if (applicableSettings.Length == 0)
            {
                return false;
            }
            // The first applicable row in HydronicSettings order is returned, which is not always
            // the one with the smallest diameter.
            setting = applicableSettings[0];
            return true;
        }
    }
}
