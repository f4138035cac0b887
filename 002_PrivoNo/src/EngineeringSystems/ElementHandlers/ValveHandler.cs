/*
 * Turns a pipe accessory that is a hydraulics accessory or regulating valve into a valve entry for
 * the hydronic calculator. Handle rejects terminal elements and reads series, model and flags from
 * the cloud element. AddValve then appends a JSON valve object and records its id as the last
 * created element. After that, a fixed series and, for paired valves, the subsystem pressure drop
 * are passed to the calculator for the same id.
 */
using Autodesk.Revit.DB;
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using PrivoNo.Equipment;
using PrivoNo.Library.Exceptions;
using PrivoNo.Parameters;
using PrivoNo.Resources;

namespace PrivoNo.EngineeringSystems.ElementHandlers
{
    public class ValveHandler : ElementHandlerBase
    {
        public override bool CanHandle(ElementHandlerContext context)
        {
            return IsPipeAccessory(context.CloudElement)
                && (context.CloudElement.Is(EquipmentTypes.ET_HYDRAULICS_ACCESSORY) || context.CloudElement.Is(EquipmentTypes.ET_HYDRAULICS_REGULATING_VALVE));
        }

        public override ElementHandlerResult Handle(ElementHandlerContext context)
        {
            // A terminal element is not handled as a valve, so processing stops with a known error
            // naming the element id.
            if (IsTerminalElement(context))
            {
                throw new KnownErrorException(string.Format(KnownErrors.WrongTerminalElement, context.CloudElement.Id), "");
            }

            string valveSeries = context.CloudElement.GetParameter(CloudParameters.HCP_EQUIPMENT_SERIES).Value.AsText;
            string valveType = context.CloudElement.GetParameter(CloudParameters.HCP_EQUIPMENT_MODEL).Value.AsText;
            // A null or empty model falls back to the element name, so the valve always carries
            // some type text.
            if (string.IsNullOrEmpty(valveType))
            {
                valveType = context.CloudElement.Name;
            }

            bool isPairedValve = false;
            // If the partner parameter is missing or unreadable, the exception is swallowed and
            // the valve is treated as unpaired.
            try
            {
                isPairedValve = context.CloudElement.GetParameter(CloudParameters.HCP_EQUIPMENT_REGULATING_VALVE_PARTNER).Value.AsBool;
            }
            catch
            {
            }

            string companyId = context.CloudElement.GetCompanyIdAsString();
            bool useFixedSeria = CheckElementSizeIsFixed(context.CloudElement, context.HydronicSystem);

            AddValve(valveSeries, valveType, companyId, context.CloudElement.Id, isPairedValve, useFixedSeria, context);

            // SetValveSeria runs after AddValve, so the valve with this id is already in the
            // calculator's JSON list.
            if (useFixedSeria)
            {
                bool doNotChangeFamilyAndType = false;
                try
                {
                    doNotChangeFamilyAndType = context.CloudElement.GetParameter(CloudParameters.HCP_DO_NOT_CHANGE_FAMILY_TYPE_WHEN_EQUIPMENT_MODEL_CHANGES).Value.AsBool;
                }
                catch
                {
                }

                // With the flag false, the placed family type name becomes the series; with it
                // true, the model parameter text is used instead.
                context.HydronicSystem.Calculator.SetValveSeria(context.CloudElement.Id, (!doNotChangeFamilyAndType) ? ((FamilyInstance)context.CloudElement.Element).Symbol.Name : context.CloudElement.GetParameter(CloudParameters.HCP_EQUIPMENT_MODEL).Value.AsText);
            }

            if (isPairedValve)
            {
                try
                {
                    // The drop is converted to pascals first; any failure here skips the
                    // calculator call.
                    double subsystemPressureDrop = context.CloudElement.GetParameter(CloudParameters.HCP_EQUIPMENT_REGULATING_VALVE_SUBSYSTEM_PRESSURE_DROP).ConvertValueTo(Utils.UnitConversionUtils.Pascals);
                    context.HydronicSystem.Calculator.SetPressureDropToPairedValve(context.CloudElement.Id, subsystemPressureDrop);
                }
                catch
                {
                }
            }

            return ElementHandlerResult.SuccessResult();
        }

        private static void AddValve(string valveType, string valveSeries, string companyId, int valveId, bool isPairedValve, bool useFixedSeria, ElementHandlerContext context)
        {
            dynamic jsonValve = new JObject();
            jsonValve.ID = Convert.ToString(valveId, CultureInfo.GetCultureInfo("en-US"));
            jsonValve.ValveType = valveType;
            jsonValve.SeriaName = valveSeries;
            jsonValve.CID = companyId;
            // Booleans are stored as the strings "1" or "0", so true gives "1".
            jsonValve.UseFixedSeria = Convert.ToString(Convert.ToInt32(useFixedSeria), CultureInfo.GetCultureInfo("en-US"));
            jsonValve.IsPairedValve = Convert.ToString(Convert.ToInt32(isPairedValve), CultureInfo.GetCultureInfo("en-US"));

            // A system id of 0 leaves SystemId out of the object.
            if (context.System.Id.IntegerValue != 0)
            {
                jsonValve.SystemId = Convert.ToString(context.System.Id.IntegerValue, CultureInfo.GetCultureInfo("en-US"));
            }
            context.HydronicSystem.Calculator.JSON.Valves.Add(jsonValve);
            context.HydronicSystem.Calculator.LastCreatedElementId = valveId;
        }
    }
}
