/*
 * Equipment kinds numbered by position from 1. ET_HEATING_COLLECTOR is therefore 15, and inserting
 * a member shifts every later value.
 */
namespace PrivoNo.Equipment
{
	public enum EquipmentTypes
	{
		ET_VRF_INDOOR_UNIT = 1,
		ET_VRF_OUTDOOR_UNIT,
		ET_VRF_REFNET,
		ET_VENTILATION_AIR_TERMINAL,
		ET_VENTILATION_FAN,
		ET_VENTILATION_DAMPER,
		ET_VENTILATION_SMOKE_REMOVAL_DAMPER,
		ET_VENTILATION_SMOKE_REMOVAL_WALL_DAMPER,
		ET_HYDRAULICS_REGULATING_VALVE,
		ET_HYDRAULICS_ACCESSORY,
		ET_CHF_FANCOIL,
		ET_CHF_CHILLER,
		ET_HEATING_HEATING_TERMINAL,
		ET_VENTILATION_NONE,
		ET_HEATING_COLLECTOR
	}
}
