/*
 * Builds a list of fluid properties at several temperatures for a piping system, taken from the
 * system type's fluid type when possible and otherwise from a built-in water table. Each fluid
 * temperature row is converted from Revit internal units to degrees Celsius, kg/m³ and Pa·s, then
 * validated through FluidSettingModel. Any exception, including a missing fluid type or a failed
 * check, discards what was read and falls back to the table, adding warnings to the system.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using PrivoNo.Utils;
using PrivoNo.Library;
using PrivoNo.Settings;


namespace PrivoNo.EngineeringSystems.Calculation
{
	/// <summary>
	/// Модель жидкости трубопроводной системы
	/// </summary>
	public class FluidSettingsModel : CloudModel
	{
		/// <summary>
		/// Настройки жидкости при различной температуре
		/// </summary>
		public readonly List<FluidSettingModel> FluidSettings = new List<FluidSettingModel>();

		public FluidSettingsModel(PipingSystemType pipingSystemType, EngineeringSystem system)
		{
			try
			{
				FluidType fluidType = pipingSystemType.Document.GetElement(pipingSystemType.FluidType) as FluidType;
				if (fluidType == null)
				{
					system.Warnings.Add("Не удалось установить тип жидкости в трубопроводной системе.");
					// Throwing sends control to the catch below, so this case ends with both this
					// warning and the fallback warning.
					throw new Exception("Не удалось установить тип жидкости в трубопроводной системе.");
				}

				foreach (FluidTemperature fluidTemperature in fluidType)
				{
					double temperature = UnitUtils.ConvertFromInternalUnits(fluidTemperature.Temperature, UnitTypeId.Celsius);
					double density = UnitUtils.ConvertFromInternalUnits(fluidTemperature.Density, UnitTypeId.KilogramsPerCubicMeter);
					double viscosity = UnitUtils.ConvertFromInternalUnits(fluidTemperature.Viscosity, UnitTypeId.PascalSeconds);

					var setting = new FluidSettingModel(temperature, density, viscosity);
					// One invalid row rejects the whole fluid type, not only that row.
					if (!setting.Validate(true))
					{
						system.Warnings.Add(setting.Errors.GetText());
						throw new Exception("Настройка не прошла валидацию.");
					}

					FluidSettings.Add(setting);
				}
			}
			catch
			{
				system.Warnings.Add("При расчёте будут использоваться табличные данные для воды.");
				// Clears rows added before the failure, so fluid-type rows and table rows never
				// mix.
				FluidSettings.Clear();

				// Twelve rows from 0 to 100 degrees, aligned by index so that temperature[i],
				// density[i] and viscosity[i] describe one point; these rows are added without
				// validation.
				double[]
					temperature = [0, 5, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100],
					density = [999.9, 1000, 999.7, 998.2, 995.7, 992.2, 988.1, 983.2, 977.8, 971.8, 965.3, 958.4],
					viscosity = [0.001788, 0.001519, 0.001306, 0.001004, 0.0008015, 0.0006533, 0.0005494, 0.0004699, 0.0004061, 0.0003551, 0.0003149, 0.0002825];

				for (int i = 0; i < temperature.Length; i++)
				{
					FluidSettingModel setting = new FluidSettingModel(temperature[i], density[i], viscosity[i]);
					FluidSettings.Add(setting);
				}
			}
		}
	}

	/// <summary>
	/// Модель жидкости трубопроводной системы при определённых температуре, плотности и вязкости
	/// </summary>
	public class FluidSettingModel : CloudModel
	{
		/// <summary>
		/// Температура
		/// </summary>
		public readonly double Temperature;

		/// <summary>
		/// Плотность жидкости при заданной температуре
		/// </summary>
		public readonly double Density;

		/// <summary>
		/// Вязкость жидкости при заданной температуре
		/// </summary>
		public readonly double Viscosity;

		/// <summary>
		/// Конструктор класса
		/// </summary>
		/// <param name="temperature"></param>
		/// <param name="density"></param>
		/// <param name="viscosity"></param>
		public FluidSettingModel(double temperature, double density, double viscosity)
		{			
			Temperature = temperature;
			Density = density;
			Viscosity = viscosity;
		}

		public override void ValidateInternal()
		{
			// Zero, negative or any value below EPS is reported as an error; temperature is not
			// checked.
			if (Density < Constants.EPS)
			{
				Errors.Add("Некорректное значение плотности выбранного типа жидкости. Проверьте значения параметров выбранного типа жидкости.");
			}

			if (Viscosity < Constants.EPS)
			{
				Errors.Add("Некорректное значение вязкости выбранного типа жидкости. Проверьте значения параметров выбранного типа жидкости.");
			}
		}
	}
}
