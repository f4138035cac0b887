/*
 * Writes calculation results onto a tee branch, rebuilding it first when its size is not fixed.
 * The old insulation is captured, a new branch is built from the result, and the insulation is
 * re-attached to the new element's id. The parameters are then set on a wrapper of that new
 * element, which is returned instead of this one. If rebuilding fails, a warning with the result's
 * ID is recorded and this wrapper is returned with no parameters set.
 */
using Autodesk.Revit.DB;
using PrivoNo.DB;
using PrivoNo.EngineeringSystems;
using PrivoNo.Interface;
using PrivoNo.Parameters;
using PrivoNo.Resources;

namespace PrivoNo.DB.EngineeringSystems.Ventilation;

public class T_Branch : EngineeringSystemElement
{
    public T_Branch(Element element, PrivoNo.EngineeringSystems.EngineeringSystem engineeringSystem) 
        : base(element, engineeringSystem)
    {
    }

    public override CloudElement SetCalculationResult(dynamic result, bool isFixedSize)
    {
        T_Branch element = this;
        
        if (!isFixedSize)
        {
            Insulation insulation = GetInsulation();
            Element recreatedElement;
            
            try
            {
                recreatedElement = _EngineeringSystem.CloudDocument.Recreate_T_Branch(result);
                _EngineeringSystem.CloudDocument.RecreateInsulation(insulation, recreatedElement.Id);
            }
            catch
            {
                // An exception from either recreate call lands here, so a branch built before the
                // insulation step failed is neither wrapped nor given parameters.
                _EngineeringSystem.Warnings.Add(string.Format(PrivoNo.Resources.Warnings.CannotRecreateTeeBranch, result.ID));
                return this;
            }

            element = new T_Branch(recreatedElement, _EngineeringSystem);
        }

        // The parameters go on element: the new wrapper after a rebuild, or this one when the size
        // is fixed.
        element.GetParameter(CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS)
            .Set((double)result.PressureDrop, UnitTypeId.Pascals);
        
        element.GetParameter(CloudParameters.HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT)
            .Set((double)result.PressureEnd, UnitTypeId.Pascals);
        
        element.GetParameter(CloudParameters.HCP_EQUIPMENT_TEMPERATURE)
            .Set((double)result.Temp, UnitTypeId.Celsius);
        
        return element;
    }
}
