/*
 * Binds the library's shared parameters to the categories of the active Revit document that need
 * them, one call per parameter, in groups for systems, smoke removal, equipment and segments, VRF
 * systems and hydraulic graphs. Before each of the first four groups the progress bar text is
 * changed. Every parameter is fetched from the CloudParametersDictionary singleton by its code,
 * and every call uses the UI application from the current runtime settings. The
 * HCP_DO_NOT_SPLIT_DUCTS_BY_TAPS binding is removed from the document if present, and the run ends
 * by saving the common settings for the same document.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.Interface.Forms;
using PrivoNo.Resources;
using PrivoNo.Settings;
using PrivoNo.Utils;

namespace PrivoNo.Parameters
{
	/// <summary>
	/// BindParameters needs a document open in RuntimeSettings.Current.UIApp, because several steps
	/// read ActiveUIDocument.Document directly.
	/// </summary>
	public class ParametersToCategoriesBinding
	{
		/// <summary>
		/// Прикрепляет общие параметры к нужным категориям.
		/// </summary>
		public static void BindParameters()
		{
			//.....ИНЖЕНЕРНЫЕ СИСТЕМЫ.....//
			ProgressBar.Instance.SetText(Messages.AttachingParametersEngineeringSystems);

			//Параметры систем (системы воздуховодов и трубопроводов)
			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() { BuiltInCategory.OST_DuctSystem, BuiltInCategory.OST_PipingSystem },
				CloudParametersDictionary.Instance[CloudParameters.HCP_SYSTEM_CALCULATION_ID]);

			// Bound to both duct and piping systems, like the calculation id above; the volume
			// flow and pressure loss that follow go to duct systems alone.
			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() { BuiltInCategory.OST_DuctSystem, BuiltInCategory.OST_PipingSystem },
				CloudParametersDictionary.Instance[CloudParameters.HCP_SYSTEM_INLET_TEMPERATURE]);

			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() { BuiltInCategory.OST_DuctSystem },
				CloudParametersDictionary.Instance[CloudParameters.HCP_SYSTEM_VOLUME_FLOW]);

			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() { BuiltInCategory.OST_DuctSystem },
				CloudParametersDictionary.Instance[CloudParameters.HCP_SYSTEM_PRESSURE_LOSS]);

			//.....СИСТЕМЫ ВЕНТИЛЯЦИИ.....//
			ProgressBar.Instance.SetText(Messages.AttachingParametersVentilationSystems);

			// Every smoke removal parameter in this group is bound to duct systems and to no other
			// category.
			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() { BuiltInCategory.OST_DuctSystem },
				CloudParametersDictionary.Instance[CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_CALCULATION_ID]);

			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() { BuiltInCategory.OST_DuctSystem },
				CloudParametersDictionary.Instance[CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_AIR_FLOW]);

			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() { BuiltInCategory.OST_DuctSystem },
				CloudParametersDictionary.Instance[CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_DAMPER_WORK_CONFIGURATION]);

			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() { BuiltInCategory.OST_DuctSystem },
				CloudParametersDictionary.Instance[CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_FAN_AIR_PRESSURE_CORRECTION_COEFFICIENT]);

			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() { BuiltInCategory.OST_DuctSystem },
				CloudParametersDictionary.Instance[CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_FAN_AIR_PRESSURE_CORRECTION_ADDENDUM]);

			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() { BuiltInCategory.OST_DuctSystem },
				CloudParametersDictionary.Instance[CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_FAN_AIR_PRESSURE]);

			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() { BuiltInCategory.OST_DuctSystem },
				CloudParametersDictionary.Instance[CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_FAN_VOLUME_FLOW]);

			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() { BuiltInCategory.OST_DuctSystem },
				CloudParametersDictionary.Instance[CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_SUCTIONS]);

			// The mass flow joins the same duct system category as the other smoke removal values,
			// closing the group.
			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() { BuiltInCategory.OST_DuctSystem },
				CloudParametersDictionary.Instance[CloudParameters.HCP_SYSTEM_SMOKE_REMOVAL_PARAMETERS_AIR_MASS_FLOW]);

			//.....ИНЖЕНЕРНОЕ ОБОРУДОВАНИЕ.....//
			ProgressBar.Instance.SetText(Messages.AttachingParametersEquipment);

			//Параметры оборудования и элементов систем (воздуховоды, трубопроводы, соединительные детали)
			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() { BuiltInCategory.OST_MechanicalEquipment },
				CloudParametersDictionary.Instance[CloudParameters.HCP_EQUIPMENT_DONT_AUTO_RECALCULATE]);
			// Flow, velocity and linear loss go to straight and flexible segments, ducts and pipes
			// alike, with fittings left out; the call before them binds the auto recalculation
			// flag to mechanical equipment alone.
			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() {
				BuiltInCategory.OST_DuctCurves, BuiltInCategory.OST_FlexDuctCurves, BuiltInCategory.OST_FlexPipeCurves, BuiltInCategory.OST_PipeCurves },
				CloudParametersDictionary.Instance[CloudParameters.HCP_EQUIPMENT_VOLUME_FLOW]);

			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() {
				BuiltInCategory.OST_DuctCurves, BuiltInCategory.OST_FlexDuctCurves, BuiltInCategory.OST_FlexPipeCurves, BuiltInCategory.OST_PipeCurves },
				CloudParametersDictionary.Instance[CloudParameters.HCP_EQUIPMENT_VELOCITY]);

			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() {
				BuiltInCategory.OST_DuctCurves, BuiltInCategory.OST_FlexDuctCurves, BuiltInCategory.OST_FlexPipeCurves, BuiltInCategory.OST_PipeCurves },
				CloudParametersDictionary.Instance[CloudParameters.HCP_EQUIPMENT_LINEAR_PRESSURE_LOSS]);




			// Fixed size is the first parameter here that also reaches duct and pipe fittings,
			// added to the four segment categories.
			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() {
				BuiltInCategory.OST_DuctCurves, BuiltInCategory.OST_FlexDuctCurves, BuiltInCategory.OST_FlexPipeCurves, BuiltInCategory.OST_PipeCurves, BuiltInCategory.OST_DuctFitting, BuiltInCategory.OST_PipeFitting },
				CloudParametersDictionary.Instance[CloudParameters.HCP_EQUIPMENT_FIXED_SIZE]);



			// Pressure loss covers the same six categories as fixed size, listed in another order.
			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() {
				BuiltInCategory.OST_DuctCurves, BuiltInCategory.OST_DuctFitting, BuiltInCategory.OST_FlexDuctCurves, BuiltInCategory.OST_FlexPipeCurves, BuiltInCategory.OST_PipeCurves, BuiltInCategory.OST_PipeFitting },
				CloudParametersDictionary.Instance[CloudParameters.HCP_EQUIPMENT_PRESSURE_LOSS]);


			// Though its code names a system, this value is bound to the same six element
			// categories as pressure loss, not to duct or piping systems.
			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() {
															 BuiltInCategory.OST_DuctCurves, BuiltInCategory.OST_DuctFitting, BuiltInCategory.OST_FlexDuctCurves, BuiltInCategory.OST_FlexPipeCurves, BuiltInCategory.OST_PipeCurves, BuiltInCategory.OST_PipeFitting },
				CloudParametersDictionary.Instance[CloudParameters.HCP_SYSTEM_PRESSURE_LOSS_IN_EQUIPMENT]);

			// Temperature again takes the six segment and fitting categories.
			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() {
				BuiltInCategory.OST_DuctCurves, BuiltInCategory.OST_FlexDuctCurves, BuiltInCategory.OST_DuctFitting, BuiltInCategory.OST_PipeCurves, BuiltInCategory.OST_FlexPipeCurves, BuiltInCategory.OST_PipeFitting },
				CloudParametersDictionary.Instance[CloudParameters.HCP_EQUIPMENT_TEMPERATURE]);

			// Contains is checked on the parameter's definition, so removal runs only for
			// documents where that binding exists and no transaction is opened otherwise.
			if(RuntimeSettings.Current.UIApp.ActiveUIDocument.Document.ParameterBindings.Contains(CloudParametersDictionary.Instance[CloudParameters.HCP_DO_NOT_SPLIT_DUCTS_BY_TAPS].Definition)) {
				// Удаляет параметр "HCP_DO_NOT_SPLIT_DUCTS_BY_TAPS", если у пользователя с прошлых версий библиотеки он был подключен.
				using(Transaction transaction = new Transaction(RuntimeSettings.Current.UIApp.ActiveUIDocument.Document)) {
					// Removing a binding changes the document, so it runs inside its own
					// transaction, committed right after and disposed by the using block.
					transaction.Start("Removing parameter from document.");
					RuntimeSettings.Current.UIApp.ActiveUIDocument.Document.ParameterBindings.Remove(CloudParametersDictionary.Instance[CloudParameters.HCP_DO_NOT_SPLIT_DUCTS_BY_TAPS].Definition);
					transaction.Commit();
				}
			}

			//Разбиение элементов по отводам
			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() { BuiltInCategory.OST_DuctCurves, BuiltInCategory.OST_PipeCurves },
				CloudParametersDictionary.Instance[CloudParameters.HCP_SPLIT_ELEMENT_BY_TAPS]);

			//Значения холода
			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() { BuiltInCategory.OST_FlexPipeCurves, BuiltInCategory.OST_PipeCurves, BuiltInCategory.OST_PipeFitting },
				CloudParametersDictionary.Instance[CloudParameters.HCP_EQUIPMENT_COOLING_POWER]);
			//Значения тепла
			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() { BuiltInCategory.OST_FlexPipeCurves, BuiltInCategory.OST_PipeCurves, BuiltInCategory.OST_PipeFitting },
				CloudParametersDictionary.Instance[CloudParameters.HCP_EQUIPMENT_HEATING_POWER]);

			//.....СИСТЕМЫ VRF.....//
			ProgressBar.Instance.SetText(Messages.AttachingParametersVRFSystems);

			//Заправка фреоном систем VRF
			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() { BuiltInCategory.OST_PipingSystem },
				CloudParametersDictionary.Instance[CloudParameters.HCP_VRF_SYSTEM_FREON_CHARGE]);
			//Расчётные условия систем VRF, которые хранятся в сведениях о проекте
			foreach(CloudParameters code in new[] { CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_INSIDE, CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_WET_BULB_INSIDE,
				CloudParameters.HCP_VRF_SYSTEM_MODE_COOLING_DRY_BULB_OUTSIDE, CloudParameters.HCP_VRF_SYSTEM_COOLING_HUMIDITY, CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_INSIDE,
				CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_DRY_BULB_OUTSIDE, CloudParameters.HCP_VRF_SYSTEM_MODE_HEATING_WET_BULB_OUTSIDE, CloudParameters.HCP_VRF_SYSTEM_HEATING_HUMIDITY }) {
				// Each of the eight VRF design condition codes is bound to the project information
				// category alone, while the freon charge above goes to piping systems.
				ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() { BuiltInCategory.OST_ProjectInformation },
					CloudParametersDictionary.Instance[code]);
			}

			//.....ГИДРАВЛИЧЕСКИЕ ГРАФЫ.....//
			ParameterUtils.BindSharedParameterToCategory(RuntimeSettings.Current.UIApp, new List<BuiltInCategory>() { BuiltInCategory.OST_ProjectInformation },
				CloudParametersDictionary.Instance[CloudParameters.HCP_HYDRAULIC_SYSTEM_CALCULATION_SETTINGS], true);

			// The hydraulic calculation settings parameter above is bound to project information
			// too, and is the one call here that passes true as a fourth argument. The settings
			// model is built for the active document and saved after all bindings, that one
			// included, have been made.
			CommonSettingsModel settings = new CommonSettingsModel(RuntimeSettings.Current.UIApp.ActiveUIDocument.Document);
			settings.Save();
		}
	}
}
