/*
 * Writes hydraulic valve calculation results onto a heating collector element's parameters. Each
 * calculated valve is matched by its output number: a non-negative number selects that branch's
 * numbered model and setting parameters, and a negative number selects the main supply or return
 * valve. Which main valve is used depends on the type of the piping system the valve belongs to.
 * Valves whose type differs from the collector's branch valve series, and branches without
 * matching parameters, are skipped.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using PrivoNo.DataModels;
using PrivoNo.EngineeringSystems;
using PrivoNo.Parameters;
using PrivoNo.Utils;

namespace PrivoNo.DB.EngineeringSystems.Hydronic;

public class HeatingCollector : EngineeringSystemElement
{
    public HeatingCollector(Element element, EngineeringSystem engineeringSystem) : base(element, engineeringSystem)
    {
    }

    public void SetCalculationResult(CalculatedHydraulicValveDto[] valves)
    {
        foreach (var currentValve in valves)
        {
            // A negative output number marks the collector's main valve rather than a numbered
            // branch.
            int valveIndex = currentValve.OutputNumber;
            bool isSupplySystem = false;
            
            // If the id does not resolve to an MEP system, isSupplySystem stays false and the main
            // valve falls back to the return parameters.
            var system = _EngineeringSystem.RevitDocument.GetElement(new ElementId(currentValve.SystemId));

            if (system is MEPSystem mepSystem)
            {
                isSupplySystem = IsSupplySystem(mepSystem);
            }
            
            if (valveIndex >= 0)
            {
                string valveTypeBranch = GetParameter(CloudParameters.HCP_BRANCH_VALVE_SERIES).Value.AsText;

                // An empty valve type is accepted for any branch. A non-empty type must equal the
                // collector's branch valve series text, or the valve is skipped.
                if (!string.IsNullOrEmpty(currentValve.ValveType) && currentValve.ValveType != valveTypeBranch)
                {
                    continue;
                }
            }
            
            // For example, OutputNumber 2 resolves to HCP_BRANCH_VALVE_MODEL_2 and
            // HCP_BRANCH_VALVE_SETTING_2.
            var (modelValveParam, settingValveParam) = valveIndex >= 0
                ? GetBranchValveSettingParameters(valveIndex)
                : GetMainValveSettingsParameter(isSupplySystem);

            // A branch index with no matching parameter pair has nothing to write.
            if (modelValveParam == null || settingValveParam == null)
            {
                continue;
            }
            
            var valveSettingRevitParam = settingValveParam.FindParameterInElement(Element);
            var valveModelRevitParam = modelValveParam.FindParameterInElement(Element);

            // The setting label goes to the setting parameter and the series name goes to the
            // model parameter.
            valveSettingRevitParam.Set(currentValve.SettingLabel);
            valveModelRevitParam.Set(currentValve.SeriaName);
        }
    }

    /// <summary>
    /// The tuple order is model first, then setting, which matches the deconstruction in
    /// SetCalculationResult.
    /// </summary>
    private (DictCloudParameter valveModelValueParam, DictCloudParameter valveSettingValueParam)
        GetBranchValveSettingParameters(int branchIndex)
    {
        // The enum member is found by building its name from the index, so only indices that have
        // a defined member resolve.
        bool isSettingParsed = Enum.TryParse($"HCP_BRANCH_VALVE_SETTING_{branchIndex}",
            out CloudParameters valveSettingCloudParameter);

        bool isModelParsed = Enum.TryParse($"HCP_BRANCH_VALVE_MODEL_{branchIndex}", out CloudParameters valveModelCloudParameter);
        
        if (!isModelParsed | !isSettingParsed)
        {
            return (null, null);
        }
        
        return (GetParameter(valveModelCloudParameter), GetParameter(valveSettingCloudParameter));
    }
    
    private (DictCloudParameter valveModelValueParam, DictCloudParameter valveSettingValueParam)
        GetMainValveSettingsParameter(bool isSupplySystem)
    {
        if(!isSupplySystem)
        {
            return (GetParameter(CloudParameters.HCP_RETURN_VALVE_MODEL), GetParameter(CloudParameters.HCP_RETURN_VALVE_SETTING));
        }
        
        return (GetParameter(CloudParameters.HCP_SUPPLY_VALVE_MODEL), GetParameter(CloudParameters.HCP_SUPPLY_VALVE_SETTING));
    }

    private static bool IsSupplySystem(MEPSystem system)
    {
        // Only SupplyHydronic piping counts as supply; every other piping type and every
        // non-piping MEP system is treated as return.
        return system is PipingSystem pSystem && pSystem.SystemType == PipeSystemType.SupplyHydronic;
    }
}
