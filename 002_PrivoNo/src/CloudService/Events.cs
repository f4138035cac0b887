/*
 * Event codes with explicit numbers. Values 9 to 11 are unassigned, so EVT_EQUIPMENT_MASS_IMPORT
 * is 12.
 */
namespace PrivoNo.CloudService
{
	enum Events
    {
        EVT_BROWSER_IS_READY = 3,
        EVT_ENGINEERING_SYSTEM_CALCULATION_RESULT = 4,
        EVT_FIRE_VENTILATION_SYSTEM_PARAMETERS_CALCULATION_RESULT = 5,
        EVT_EQUIPMENT_IMPORT = 6,
        EVT_AHU_IMPORT = 7,
        EVT_CLOSE_BROWSER = 8,
        EVT_EQUIPMENT_MASS_IMPORT = 12
    }
}
