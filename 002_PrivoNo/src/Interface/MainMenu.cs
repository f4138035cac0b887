/*
 * Builds the plugin's Revit ribbon. A single call to CreateMenu, made through the lazily created
 * single instance, creates the plugin tab and fills it with nine panels of large buttons and
 * pulldown lists; AddFamilyRepoCommands adds the last of these panels. Each button only stores a
 * caption, a tooltip, an icon, the path of the executing assembly and the full name of a command
 * class. Revit loads and runs that class itself when the button is clicked, so nothing here runs a
 * command. GetFullClassName turns a command type into that class-name string. Most panels are also
 * handed to RuntimeSettings.MenuSettings, and the MenuCreated flag makes a second CreateMenu call
 * throw.
 */
using System;
using System.Reflection;
using Autodesk.Revit.UI;
using PrivoNo.Interface.Commands.Heating.Calculations;
using PrivoNo.Interface.Commands.Heating.Equipment;
using PrivoNo.Settings;
using Valve = PrivoNo.Interface.Commands.Heating.Equipment.Valve;
using ChillerValve = PrivoNo.Interface.Commands.Chiller.Equipment.Valve;
using FanFireVentilation = PrivoNo.Interface.Commands.FireVentilation.Equipment.Fan;
using DamperFireVentilation = PrivoNo.Interface.Commands.FireVentilation.Equipment.Damper;
using AirTerminalFireVentilation = PrivoNo.Interface.Commands.FireVentilation.Equipment.AirTerminal;
using ParametersSmokeRemovalFromRoom = PrivoNo.Interface.Commands.FireVentilation.ParametersCalculation.SmokeRemovalFromRoom;
using ParametersSmokeRemovalFromHallway = PrivoNo.Interface.Commands.FireVentilation.ParametersCalculation.SmokeRemovalFromHallway;
using ParametersCalcAirSupplyToGateway = PrivoNo.Interface.Commands.FireVentilation.ParametersCalculation.AirSupplyToGateway;
using ParametersCalcAirSupplyToOpenGateway = PrivoNo.Interface.Commands.FireVentilation.ParametersCalculation.AirSupplyToOpenGateway;
using ParametersCalcAirSupplyToStaircase = PrivoNo.Interface.Commands.FireVentilation.ParametersCalculation.AirSupplyToStaircase;
using ParametersCalcAirSupplyToStaircaseExit = PrivoNo.Interface.Commands.FireVentilation.ParametersCalculation.AirSupplyToStaircaseExit;
using ParametersCalcAirSupplyToStaircaseOutdoorExit = PrivoNo.Interface.Commands.FireVentilation.ParametersCalculation.AirSupplyToStaircaseOutdoorExit;
using ParametersCalcAirSupplyToUndergroundStaircase = PrivoNo.Interface.Commands.FireVentilation.ParametersCalculation.AirSupplyToUndergroundStaircase;
using ParametersCalcAirSupplyToUndergroundElevator = PrivoNo.Interface.Commands.FireVentilation.ParametersCalculation.AirSupplyToUndergroundElevator;
using ParametersCalcAirSupplyToElevator2 = PrivoNo.Interface.Commands.FireVentilation.ParametersCalculation.AirSupplyToElevator2;
using ParametersCalcAirSupplyToElevator3 = PrivoNo.Interface.Commands.FireVentilation.ParametersCalculation.AirSupplyToElevator3;
using ParametersCalcAirSupplyToElevator4 = PrivoNo.Interface.Commands.FireVentilation.ParametersCalculation.AirSupplyToElevator4;
using ParametersCalcAirSupplyToElevator5 = PrivoNo.Interface.Commands.FireVentilation.ParametersCalculation.AirSupplyToElevator5;
using FireVentilationCalculation = PrivoNo.Interface.Commands.FireVentilation.Calculation;
using FanVentilation = PrivoNo.Interface.Commands.Ventilation.Equipment.Fan;
using AirTerminalVentilation = PrivoNo.Interface.Commands.Ventilation.Equipment.AirTerminal;
using DamperVentilation = PrivoNo.Interface.Commands.Ventilation.Equipment.Damper;
using VentilationSizing = PrivoNo.Interface.Commands.Ventilation.Calculations.Sizing;
using VentilationSizingAndBalancing = PrivoNo.Interface.Commands.Ventilation.Calculations.SizingAndBalancing;
using ReportEngineeringSystems = PrivoNo.Interface.Commands.Reports.ReportEngineeringSystems;

namespace PrivoNo.Interface
{
	/// <summary>
	/// Отвечает за добавление пунктов меню Ревита на вкладке плагина.
	/// </summary>
	internal class MainMenu
	{
		/// <summary>
		/// Set only as the very last step of CreateMenu, after every panel exists, so a CreateMenu
		/// call that throws partway leaves it false. While it is true, any later CreateMenu call
		/// throws before it touches the ribbon.
		/// </summary>
		private bool MenuCreated;
		/// <summary>
		/// Backing field for Instance. It stays null until the getter first runs and then keeps the
		/// same object, since nothing in this class resets it.
		/// </summary>
		private static MainMenu _Instance;

		/// <summary>
		/// Private so that Instance is the only way to get an object. That keeps one MenuCreated
		/// flag for all callers; a second object would carry its own false flag and would try to
		/// build the tab again.
		/// </summary>
		private MainMenu() { }

		/// <summary>
		/// Экземпляр класса, реализованный по паттерну Singlton
		/// </summary>
		public static MainMenu Instance
		{
			get
			{
				// Lazy creation: the object is built on the first read, and the same reference is
				// returned on every read after that.
				if (_Instance == null)
				{
					_Instance = new MainMenu();
				}

				return _Instance;
			}
		}

		/// <summary>
		/// Добавление пунктов меню Ревита.
		/// </summary>
		/// <param name="application">Интерфейс, который предоставляет все для добавления вкладки или пенели на ленту.</param>
		public void CreateMenu(UIControlledApplication application)
		{
			// Guard against a repeated call. Running the body again would try to create the same
			// tab and the same panels a second time, so the method refuses with the resource
			// message before touching the ribbon.
			if (MenuCreated)
			{
				throw new Exception(Resources.UnknownErrors.MenuAllreadyBeenCreated);
			}

			// Path of the assembly that contains MainMenu. Every PushButtonData below receives it,
			// so Revit looks up every command class in this same assembly. A command that lived in
			// another assembly would need that assembly's path instead.
			string thisAssemblyPath = Assembly.GetExecutingAssembly().Location;
			// Every panel, including the repo panel created later in AddFamilyRepoCommands, is
			// placed on the tab with this localized name.
			string cloudTabName = Resources.MainMenu.PluginTabName;

			// The tab has to exist before CreateRibbonPanel can place a panel on it by name, so
			// this call comes first. Panels then appear on the tab from left to right in the order
			// they are created below.
			application.CreateRibbonTab(cloudTabName);
			RibbonPanel projectRibbonPanel = application.CreateRibbonPanel(cloudTabName, Resources.MainMenu.ProjectPanel);
			// The panels passed to AddInProjectPanel are project, ventilation, fire, heating,
			// cooling and reports. The settings and about panels are passed neither to it nor to
			// AddInFamilyEditorPanel. Only the repo panel goes to AddInFamilyEditorPanel.
			RuntimeSettings.MenuSettings.AddInProjectPanel(projectRibbonPanel);
			// The command class is given here as a string literal rather than through typeof, so
			// the compiler does not check it. Renaming or moving the AttachParameters class
			// requires editing this text; otherwise the mismatch only shows up when the button is
			// clicked and Revit cannot find the class.
			PushButtonData attachParameters = new PushButtonData("project_attachParameters",
				Resources.MainMenu.ProjectPanel_AddParameters,
				thisAssemblyPath,
				"PrivoNo.Interface.Commands.Project.AttachParameters")
			{ ToolTip = Resources.MainMenu.ProjectPanel_AddParametersToolTip };
			// Icons are requested by file name from InterfaceUtils.GetIconImage. The names mirror
			// the dotted path of the command, for example Project.AttachParameters.png for this
			// button.
			attachParameters.LargeImage = InterfaceUtils.GetIconImage("Project.AttachParameters.png");
			// AddItem puts one large button directly on the panel, so this panel holds a single
			// command and no list.
			projectRibbonPanel.AddItem(attachParameters);

			RibbonPanel settingsPanel = application.CreateRibbonPanel(cloudTabName, Resources.MainMenu.SettingsPanel);
			// A pulldown has no command of its own; its data takes only an internal name and a
			// caption, with no assembly path or class. The settings entries are attached to it
			// below.
			PulldownButtonData settingsPulldownButtonData = new PulldownButtonData("settings_pulldownButtonData", Resources.MainMenu.SettingsPanel_SpecifySettings)
			{
				ToolTip = Resources.MainMenu.SettingsPanel_SpecifySettingsToolTip
			};
			settingsPulldownButtonData.LargeImage = InterfaceUtils.GetIconImage("Settings.png");
			// AddItem returns the general RibbonItem, so the result is cast to PulldownButton to
			// reach AddPushButton. The as cast gives null instead of throwing when the item is of
			// another kind.
			PulldownButton settingsPulldownButton = settingsPanel.AddItem(settingsPulldownButtonData) as PulldownButton;

			// Entries in a pulldown are listed in the order of their AddPushButton calls, so the
			// heating entry appears above the chiller entry.
			PushButtonData settings_Heating = new PushButtonData("settings_heating",
				Resources.MainMenu.Settings_Heating,
				thisAssemblyPath,
				"PrivoNo.Interface.Commands.Heating.Calculations.OpenSettingsPanel")
			{ ToolTip = Resources.MainMenu.Settings_HeatingToolTip };
			settings_Heating.LargeImage = InterfaceUtils.GetIconImage("Settings.Heating.png");
			settingsPulldownButton.AddPushButton(settings_Heating);

			PushButtonData settings_CHF = new PushButtonData("settings_CHF",
				Resources.MainMenu.Settings_Chiller,
				thisAssemblyPath,
				"PrivoNo.Interface.Commands.Heating.Calculations.OpenSettingsPanel")
			{ ToolTip = Resources.MainMenu.Settings_ChillerToolTip };
			settings_CHF.LargeImage = InterfaceUtils.GetIconImage("Settings.Chiller.png");
			settingsPulldownButton.AddPushButton(settings_CHF);

			// Ventilation panel: an equipment pulldown and a calculations pulldown, side by side
			// in that order.
			RibbonPanel ventRibbonPanel = application.CreateRibbonPanel(cloudTabName, Resources.MainMenu.VentilationPanel);
			RuntimeSettings.MenuSettings.AddInProjectPanel(ventRibbonPanel);

			PulldownButtonData ventilateEquipmentPulldownButtonData = new PulldownButtonData("ventilation_equipmentPulldownButtonData", Resources.MainMenu.VentilationPanel_Equipment) { ToolTip = Resources.MainMenu.VentilationPanel_EquipmentToolTip };
			ventilateEquipmentPulldownButtonData.LargeImage = InterfaceUtils.GetIconImage("Ventilation.Equipment.png");
			PulldownButton ventilateEquipmentPulldownButton = ventRibbonPanel.AddItem(ventilateEquipmentPulldownButtonData) as PulldownButton;

			// AHU is named by a literal class string. The other three equipment entries take
			// typeof(...).FullName through the using aliases at the top of the file. Those aliases
			// are needed because several command namespaces contain classes with the same short
			// name, such as Fan, Damper and AirTerminal.
			PushButtonData equipment_AHU = new PushButtonData("ventilation_equipment_AHU",
				Resources.MainMenu.VentilationPanel_Equipment_AHU,
				thisAssemblyPath,
				"PrivoNo.Interface.Commands.Ventilation.Equipment.AHU")
			{ ToolTip = Resources.MainMenu.VentilationPanel_Equipment_AHUToolTip };
			equipment_AHU.LargeImage = InterfaceUtils.GetIconImage("Ventilation.Equipment.AHU.png");
			ventilateEquipmentPulldownButton.AddPushButton(equipment_AHU);

			// typeof(FanVentilation).FullName resolves the alias to
			// "PrivoNo.Interface.Commands.Ventilation.Equipment.Fan" for a top-level class. That
			// is the string Revit uses to create the command when the button is clicked.
			PushButtonData equipment_fan = new PushButtonData("ventilation_equipment_fan",
				Resources.MainMenu.VentilationPanel_Equipment_Fans,
				thisAssemblyPath,
				typeof(FanVentilation).FullName)
			{ ToolTip = Resources.MainMenu.VentilationPanel_Equipment_FansToolTip };
			equipment_fan.LargeImage = InterfaceUtils.GetIconImage("Ventilation.Equipment.Fan.png");
			ventilateEquipmentPulldownButton.AddPushButton(equipment_fan);

			PushButtonData equipment_airTerminal = new PushButtonData("ventilation_equipment_airTerminal",
				Resources.MainMenu.VentilationPanel_Equipment_AirTerminals,
				thisAssemblyPath,
				typeof(AirTerminalVentilation).FullName)
			{ ToolTip = Resources.MainMenu.VentilationPanel_Equipment_AirTerminalsToolTip };
			equipment_airTerminal.LargeImage = InterfaceUtils.GetIconImage("Ventilation.Equipment.AirTerminal.png");
			ventilateEquipmentPulldownButton.AddPushButton(equipment_airTerminal);

			PushButtonData equipment_damper = new PushButtonData("ventilation_equipment_damper",
				Resources.MainMenu.VentilationPanel_Equipment_Dampers,
				thisAssemblyPath,
				typeof(DamperVentilation).FullName)
			{ ToolTip = Resources.MainMenu.VentilationPanel_Equipment_DampersToolTip };
			equipment_damper.LargeImage = InterfaceUtils.GetIconImage("Ventilation.Equipment.Damper.png");
			ventilateEquipmentPulldownButton.AddPushButton(equipment_damper);

			// VentilationSizing and VentilationSizingAndBalancing are aliases. The unaliased
			// Sizing and SizingAndBalancing used in the heating panel refer to other classes.
			PulldownButtonData ventilateCalculationsPulldownButtonData = new PulldownButtonData("ventilation_calculationsPulldownButtonData", Resources.MainMenu.VentilationPanel_Calculation) { ToolTip = Resources.MainMenu.VentilationPanel_CalculationToolTip };
			ventilateCalculationsPulldownButtonData.LargeImage = InterfaceUtils.GetIconImage("Ventilation.Calculations.png");
			PulldownButton ventilateCalculationsPulldownButton = ventRibbonPanel.AddItem(ventilateCalculationsPulldownButtonData) as PulldownButton;

			PushButtonData calculations_sizing = new PushButtonData("ventilation_calculations_sizing",
				Resources.MainMenu.VentilationPanel_Calculation_Sizing,
				thisAssemblyPath,
				typeof(VentilationSizing).FullName)
			{ ToolTip = Resources.MainMenu.VentilationPanel_Calculation_SizingToolTip };
			calculations_sizing.LargeImage = InterfaceUtils.GetIconImage("Ventilation.Calculations.Sizing.png");
			ventilateCalculationsPulldownButton.AddPushButton(calculations_sizing);
			PushButtonData calculations_sizingAndBalancing = new PushButtonData("ventilation_calculations_sizingAndBalancing",
				Resources.MainMenu.VentilationPanel_Calculation_Balancing,
				thisAssemblyPath,
				typeof(VentilationSizingAndBalancing).FullName)
			{ ToolTip = Resources.MainMenu.VentilationPanel_Calculation_BalancingToolTip };
			calculations_sizingAndBalancing.LargeImage = InterfaceUtils.GetIconImage("Ventilation.Calculations.SizingAndBalancing.png");
			ventilateCalculationsPulldownButton.AddPushButton(calculations_sizingAndBalancing);

			// Fire panel, left to right: an equipment pulldown, a parameter-calculation pulldown
			// and then a standalone calculation button.
			RibbonPanel fireRibbonPanel = application.CreateRibbonPanel(cloudTabName, Resources.MainMenu.SmoveRemovalPanel);
			RuntimeSettings.MenuSettings.AddInProjectPanel(fireRibbonPanel);

			// Pulldown internal names carry a section prefix such as ventilation_,
			// fireVentilation_, heating_ or CHF_. This keeps the equipment and calculation
			// pulldowns of different panels under distinct names.
			PulldownButtonData fireVentilateEquipmentPulldownButtonData = new PulldownButtonData("fireVentilation_equipmentPulldownButtonData", Resources.MainMenu.SmoveRemovalPanel_Equipment) { ToolTip = Resources.MainMenu.SmoveRemovalPanel_EquipmentToolTip };
			fireVentilateEquipmentPulldownButtonData.LargeImage = InterfaceUtils.GetIconImage("FireVentilation.Equipment.png");
			PulldownButton fireVentilateEquipmentPulldownButton = fireRibbonPanel.AddItem(fireVentilateEquipmentPulldownButtonData) as PulldownButton;

			// The fan, air terminal and damper entries here use the FireVentilation aliases. They
			// run different classes from the same-named ventilation entries above, even though the
			// classes share short names.
			PushButtonData fireEquipment_fan = new PushButtonData("fireVentilation_equipment_fan",
				Resources.MainMenu.SmoveRemovalPanel_Equipment_Fans,
				thisAssemblyPath,
				typeof(FanFireVentilation).FullName)
			{ ToolTip = Resources.MainMenu.SmoveRemovalPanel_Equipment_FansToolTip };
			fireEquipment_fan.LargeImage = InterfaceUtils.GetIconImage("FireVentilation.Equipment.Fan.png");
			fireVentilateEquipmentPulldownButton.AddPushButton(fireEquipment_fan);

			PushButtonData fireEquipment_airTerminal = new PushButtonData("fireVentilation_equipment_airTerminal",
				Resources.MainMenu.SmoveRemovalPanel_Equipment_AirTerminals,
				thisAssemblyPath,
				typeof(AirTerminalFireVentilation).FullName)
			{ ToolTip = Resources.MainMenu.SmoveRemovalPanel_Equipment_AirTerminalsToolTip };
			fireEquipment_airTerminal.LargeImage = InterfaceUtils.GetIconImage("FireVentilation.Equipment.AirTerminal.png");
			fireVentilateEquipmentPulldownButton.AddPushButton(fireEquipment_airTerminal);

			PushButtonData fireEquipment_damper = new PushButtonData("fireVentilation_equipment_damper",
				Resources.MainMenu.SmoveRemovalPanel_Equipment_Dampers,
				thisAssemblyPath,
				typeof(DamperFireVentilation).FullName)
			{ ToolTip = Resources.MainMenu.SmoveRemovalPanel_Equipment_DampersToolTip };
			fireEquipment_damper.LargeImage = InterfaceUtils.GetIconImage("FireVentilation.Equipment.Damper.png");
			fireVentilateEquipmentPulldownButton.AddPushButton(fireEquipment_damper);

			// AddSeparator calls split this list into four groups: smoke removal from a room or a
			// hallway (2 entries), air supply to a gateway (2), to staircases (4) and to elevators
			// (5). That makes thirteen entries in all.
			PulldownButtonData fireVentilateCalcParamsPulldownButtonData = new PulldownButtonData("fireVentilation_calcParamsPulldownButtonData", Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation) { ToolTip = Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculationToolTip };
			fireVentilateCalcParamsPulldownButtonData.LargeImage = InterfaceUtils.GetIconImage("FireVentilation.ParametersCalculation.png");
			PulldownButton fireVentilateCalcParamsPulldownButton = fireRibbonPanel.AddItem(fireVentilateCalcParamsPulldownButtonData) as PulldownButton;

			PushButtonData smokeRemovalFromRoom = new PushButtonData("fireVentilation_parametersCalculations_smokeRemovalFromRoom",
				Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_FromRoom,
				thisAssemblyPath,
				typeof(ParametersSmokeRemovalFromRoom).FullName)
			{ ToolTip = Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_FromRoomToolTip };
			// Both smoke-removal entries use the same SmokeRemoval icon, and all eleven air-supply
			// entries below use the Supply icon. Icons therefore do not tell the entries within a
			// group apart; only the captions do.
			smokeRemovalFromRoom.LargeImage = InterfaceUtils.GetIconImage("FireVentilation.ParametersCalculation.SmokeRemoval.png");
			fireVentilateCalcParamsPulldownButton.AddPushButton(smokeRemovalFromRoom);

			PushButtonData smokeRemovalFromHallway = new PushButtonData("fireVentilation_parametersCalculations_smokeRemovalFromHallway",
				Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_FromHallway,
				thisAssemblyPath,
				typeof(ParametersSmokeRemovalFromHallway).FullName)
			{ ToolTip = Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_FromHallwayToolTip };
			smokeRemovalFromHallway.LargeImage = InterfaceUtils.GetIconImage("FireVentilation.ParametersCalculation.SmokeRemoval.png");
			fireVentilateCalcParamsPulldownButton.AddPushButton(smokeRemovalFromHallway);

			// A separator falls between whichever AddPushButton calls surround it. Moving one
			// changes where a group boundary appears, never which command a button runs.
			fireVentilateCalcParamsPulldownButton.AddSeparator();
			PushButtonData parametersCalcAirSupplyToGateway = new PushButtonData("fireVentilation_parametersCalculations_calcAirSupplyToGateway",
				Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_GatewayClosedDoor,
				thisAssemblyPath,
				typeof(ParametersCalcAirSupplyToGateway).FullName)
			{ ToolTip = Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_GatewayClosedDoorToolTip };
			parametersCalcAirSupplyToGateway.LargeImage = InterfaceUtils.GetIconImage("FireVentilation.ParametersCalculation.Supply.png");
			fireVentilateCalcParamsPulldownButton.AddPushButton(parametersCalcAirSupplyToGateway);

			PushButtonData parametersCalcAirSupplyToOpenGateway = new PushButtonData("fireVentilation_parametersCalculations_calcAirSupplyToOpenGateway",
				Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_GatewayOpenDoor,
				thisAssemblyPath,
				typeof(ParametersCalcAirSupplyToOpenGateway).FullName)
			{ ToolTip = Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_GatewayOpenDoorToolTip };
			parametersCalcAirSupplyToOpenGateway.LargeImage = InterfaceUtils.GetIconImage("FireVentilation.ParametersCalculation.Supply.png");
			fireVentilateCalcParamsPulldownButton.AddPushButton(parametersCalcAirSupplyToOpenGateway);

			fireVentilateCalcParamsPulldownButton.AddSeparator();
			PushButtonData parametersCalcAirSupplyToStaircase = new PushButtonData("fireVentilation_parametersCalculations_calcAirSupplyToStaircase",
				Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_StairsNoRoom,
				thisAssemblyPath,
				typeof(ParametersCalcAirSupplyToStaircase).FullName)
			{ ToolTip = Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_StairsNoRoomToolTip };
			parametersCalcAirSupplyToStaircase.LargeImage = InterfaceUtils.GetIconImage("FireVentilation.ParametersCalculation.Supply.png");
			fireVentilateCalcParamsPulldownButton.AddPushButton(parametersCalcAirSupplyToStaircase);

			PushButtonData parametersCalcAirSupplyToStaircaseExit = new PushButtonData("fireVentilation_parametersCalculations_airSupplyToStaircaseExit",
				Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_StairsRoom,
				thisAssemblyPath,
				typeof(ParametersCalcAirSupplyToStaircaseExit).FullName)
			{ ToolTip = Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_StairsRoomToolTip };
			parametersCalcAirSupplyToStaircaseExit.LargeImage = InterfaceUtils.GetIconImage("FireVentilation.ParametersCalculation.Supply.png");
			fireVentilateCalcParamsPulldownButton.AddPushButton(parametersCalcAirSupplyToStaircaseExit);

			PushButtonData parametersCalcAirSupplyToStaircaseOutdoorExit = new PushButtonData("fireVentilation_parametersCalculations_airSupplyToStaircaseOutdoorExit",
				Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_StairsInsideRoom,
				thisAssemblyPath,
				typeof(ParametersCalcAirSupplyToStaircaseOutdoorExit).FullName)
			{ ToolTip = Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_StairsInsideRoomToolTip };
			parametersCalcAirSupplyToStaircaseOutdoorExit.LargeImage = InterfaceUtils.GetIconImage("FireVentilation.ParametersCalculation.Supply.png");
			fireVentilateCalcParamsPulldownButton.AddPushButton(parametersCalcAirSupplyToStaircaseOutdoorExit);

			PushButtonData parametersCalcAirSupplyToUndergroundStaircase = new PushButtonData("fireVentilation_parametersCalculations_airSupplyToUndergroundStaircase",
				Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_StairsUnderground,
				thisAssemblyPath,
				typeof(ParametersCalcAirSupplyToUndergroundStaircase).FullName)
			{ ToolTip = Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_StairsUndergroundToolTip };
			parametersCalcAirSupplyToUndergroundStaircase.LargeImage = InterfaceUtils.GetIconImage("FireVentilation.ParametersCalculation.Supply.png");
			fireVentilateCalcParamsPulldownButton.AddPushButton(parametersCalcAirSupplyToUndergroundStaircase);

			fireVentilateCalcParamsPulldownButton.AddSeparator();
			// The elevator group lists Elevator2 to Elevator5 first and the underground elevator
			// last. The list order is purely the order of these calls, not the order of the class
			// names.
			PushButtonData parametersCalcAirSupplyToElevator2 = new PushButtonData("fireVentilation_parametersCalculations_airSupplyToElevator2",
				Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorHallFirstFloor,
				thisAssemblyPath,
				typeof(ParametersCalcAirSupplyToElevator2).FullName)
			{ ToolTip = Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorHallFirstFloorToolTip };
			parametersCalcAirSupplyToElevator2.LargeImage = InterfaceUtils.GetIconImage("FireVentilation.ParametersCalculation.Supply.png");
			fireVentilateCalcParamsPulldownButton.AddPushButton(parametersCalcAirSupplyToElevator2);

			PushButtonData parametersCalcAirSupplyToElevator3 = new PushButtonData("fireVentilation_parametersCalculations_airSupplyToElevator3",
				Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorHallAllFloors,
				thisAssemblyPath,
				typeof(ParametersCalcAirSupplyToElevator3).FullName)
			{ ToolTip = Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorHallAllFloorsToolTip };
			parametersCalcAirSupplyToElevator3.LargeImage = InterfaceUtils.GetIconImage("FireVentilation.ParametersCalculation.Supply.png");
			fireVentilateCalcParamsPulldownButton.AddPushButton(parametersCalcAirSupplyToElevator3);

			PushButtonData parametersCalcAirSupplyToElevator4 = new PushButtonData("fireVentilation_parametersCalculations_airSupplyToElevator4",
				Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorOnGroundHallFirstFloor,
				thisAssemblyPath,
				typeof(ParametersCalcAirSupplyToElevator4).FullName)
			{ ToolTip = Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorOnGroundHallFirstFloorToolTip };
			parametersCalcAirSupplyToElevator4.LargeImage = InterfaceUtils.GetIconImage("FireVentilation.ParametersCalculation.Supply.png");
			fireVentilateCalcParamsPulldownButton.AddPushButton(parametersCalcAirSupplyToElevator4);

			PushButtonData parametersCalcAirSupplyToElevator5 = new PushButtonData("fireVentilation_parametersCalculations_airSupplyToElevator5",
				Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorOnGroundNoHall,
				thisAssemblyPath,
				typeof(ParametersCalcAirSupplyToElevator5).FullName)
			{ ToolTip = Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorOnGroundNoHallToolTip };
			parametersCalcAirSupplyToElevator5.LargeImage = InterfaceUtils.GetIconImage("FireVentilation.ParametersCalculation.Supply.png");
			fireVentilateCalcParamsPulldownButton.AddPushButton(parametersCalcAirSupplyToElevator5);

			PushButtonData parametersCalcAirSupplyToUndergroundElevator = new PushButtonData("fireVentilation_parametersCalculations_airSupplyToUndergroundElevator",
				Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorUndergroundHallAllFloors,
				thisAssemblyPath,
				typeof(ParametersCalcAirSupplyToUndergroundElevator).FullName)
			{ ToolTip = Resources.MainMenu.SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorUndergroundHallAllFloorsToolTip };
			parametersCalcAirSupplyToUndergroundElevator.LargeImage = InterfaceUtils.GetIconImage("FireVentilation.ParametersCalculation.Supply.png");
			fireVentilateCalcParamsPulldownButton.AddPushButton(parametersCalcAirSupplyToUndergroundElevator);

			// Added with AddItem on the panel itself rather than into a pulldown, so this command
			// appears as its own large button to the right of the two lists.
			PushButtonData fireVentilationCalculation = new PushButtonData("fireVentilation_calculation",
				Resources.MainMenu.SmokeRemovalPanel_Calculation,
				thisAssemblyPath,
				typeof(FireVentilationCalculation).FullName)
			{ ToolTip = Resources.MainMenu.SmokeRemovalPanel_CalculationToolTip };
			fireVentilationCalculation.LargeImage = InterfaceUtils.GetIconImage("FireVentilation.Calculation.png");
			fireRibbonPanel.AddItem(fireVentilationCalculation);

			// Heating panel: an equipment pulldown and a calculation pulldown, followed by a
			// standalone radiator recalculation button.
			RibbonPanel heatingRibbonPanel = application.CreateRibbonPanel(cloudTabName, Resources.MainMenu.HeatingPanel);
			RuntimeSettings.MenuSettings.AddInProjectPanel(heatingRibbonPanel);

			PulldownButtonData heatingEquipmentPulldownButtonData = new PulldownButtonData("heating_equipmentPulldownButtonData", Resources.MainMenu.HeatingPanel_Equipment) { ToolTip = Resources.MainMenu.HeatingPanel_EquipmentToolTip };
			heatingEquipmentPulldownButtonData.LargeImage = InterfaceUtils.GetIconImage("Heating.Equipment.png");
			PulldownButton heatingEquipmentPulldownButton = heatingRibbonPanel.AddItem(heatingEquipmentPulldownButtonData) as PulldownButton;

			// Heating equipment names go through GetFullClassName instead of reading FullName
			// directly. For a type obtained with typeof both give the same string; the helper only
			// adds a null check. Valve here is the heating alias, distinct from ChillerValve in
			// the cooling panel.
			PushButtonData heatingEquipment_valve = new PushButtonData("heating_equipment_valve",
				Resources.MainMenu.HeatingPanel_Equipment_Valves,
				thisAssemblyPath,
				GetFullClassName(typeof(Valve)))
			{ ToolTip = Resources.MainMenu.HeatingPanel_Equipment_ValvesToolTip };
			heatingEquipment_valve.LargeImage = InterfaceUtils.GetIconImage("Heating.Equipment.Valve.png");
			heatingEquipmentPulldownButton.AddPushButton(heatingEquipment_valve);

			PushButtonData heatingEquipment_heatingTerminal = new PushButtonData("heating_equipment_heatingTerminal",
				Resources.MainMenu.HeatingPanel_Equipment_HeatingTerminals,
				thisAssemblyPath,
				GetFullClassName(typeof(HeatingTerminal)))
			{ ToolTip = Resources.MainMenu.HeatingPanel_Equipment_HeatingTerminalsToolTip };
			heatingEquipment_heatingTerminal.LargeImage = InterfaceUtils.GetIconImage("Heating.Equipment.HeatingTerminal.png");
			heatingEquipmentPulldownButton.AddPushButton(heatingEquipment_heatingTerminal);

			// JoinOpenEndsCommand is registered twice, here and in the cooling equipment list,
			// under different internal names. This entry sets LongDescription, which Revit shows
			// as the extended part of the tooltip when the cursor rests on the item.
			PushButtonData heatingEquipment_joinOpenEnds = new PushButtonData("heating_equipment_joinSystems",
				Resources.MainMenu.HeatingPanel_Equipment_JoinSystems,
				thisAssemblyPath,
				GetFullClassName(typeof(JoinOpenEndsCommand)))
			{ ToolTip = Resources.MainMenu.HeatingPanel_Equipment_JoinSystemsToolTip, LongDescription = Resources.MainMenu.HeatingPanel_Equipment_JoinSystemsDescription };
			heatingEquipmentPulldownButton.AddPushButton(heatingEquipment_joinOpenEnds);

			PulldownButtonData heatingCalculationsPulldownButtonData = new PulldownButtonData("heating_calculationsPulldownButtonData", Resources.MainMenu.HeatingPanel_Calculation) { ToolTip = Resources.MainMenu.HeatingPanel_CalculationToolTip };
			heatingCalculationsPulldownButtonData.LargeImage = InterfaceUtils.GetIconImage("Heating.Calculations.png");
			PulldownButton heatingCalculationsPulldownButton = heatingRibbonPanel.AddItem(heatingCalculationsPulldownButtonData) as PulldownButton;

			// The unaliased Sizing and SizingAndBalancing resolve through the using for
			// PrivoNo.Interface.Commands.Heating.Calculations. The cooling panel reaches its
			// classes of the same names through the qualified path Commands.Chiller.Calculations.
			PushButtonData heatingCalculations_sizes = new PushButtonData("heating_calculations_sizing",
				Resources.MainMenu.HeatingPanel_Calculation_Sizes,
				thisAssemblyPath,
				typeof(Sizing).FullName)
			{ ToolTip = Resources.MainMenu.HeatingPanel_Calculation_SizesToolTip };
			heatingCalculations_sizes.LargeImage = InterfaceUtils.GetIconImage("Heating.Calculations.Sizing.png");
			heatingCalculationsPulldownButton.AddPushButton(heatingCalculations_sizes);
			PushButtonData heatingCalculations_sizingAndBalancing = new PushButtonData("heating_calculations_sizingAndBalancing",
				Resources.MainMenu.HeatingPanel_Calculation_Balancing,
				thisAssemblyPath,
				typeof(SizingAndBalancing).FullName)
			{ ToolTip = Resources.MainMenu.HeatingPanel_Calculation_BalancingToolTip };
			heatingCalculations_sizingAndBalancing.LargeImage = InterfaceUtils.GetIconImage("Heating.Calculations.SizingAndBalancing.png");
			heatingCalculationsPulldownButton.AddPushButton(heatingCalculations_sizingAndBalancing);

			// Standalone button placed on the panel after the two pulldowns. It reuses the heating
			// terminal icon from the equipment list.
			PushButtonData recalculateRadiators = new PushButtonData("heating_recalculateRadiators",
				Resources.MainMenu.HeatingPanel_RecalculateRadiators,
				thisAssemblyPath,
				typeof(RecalculateRadiators).FullName)
			{ ToolTip = Resources.MainMenu.HeatingPanel_RecalculateRadiatorsToolTip };
			recalculateRadiators.LargeImage = InterfaceUtils.GetIconImage("Heating.Equipment.HeatingTerminal.png");
			heatingRibbonPanel.AddItem(recalculateRadiators);

			// Cooling panel: an equipment pulldown and a calculation pulldown with two entries
			// each.
			RibbonPanel coolingRibbonPanel = application.CreateRibbonPanel(cloudTabName, Resources.MainMenu.ChillerPanel);
			RuntimeSettings.MenuSettings.AddInProjectPanel(coolingRibbonPanel);

			PulldownButtonData coolingEquipmentPulldownButtonData = new PulldownButtonData("CHF_equipmentPulldownButtonData", Resources.MainMenu.ChillerPanel_Equipment) { ToolTip = Resources.MainMenu.ChillerPanel_EquipmentToolTip };
			coolingEquipmentPulldownButtonData.LargeImage = InterfaceUtils.GetIconImage("Chiller.Equipment.png");
			PulldownButton coolingEquipmentPulldownButton = coolingRibbonPanel.AddItem(coolingEquipmentPulldownButtonData) as PulldownButton;

			PushButtonData coolingEquipment_valve = new PushButtonData("CHF_equipment_valve",
				Resources.MainMenu.ChillerPanel_Equipment_Valves,
				thisAssemblyPath,
				typeof(ChillerValve).FullName)
			{ ToolTip = Resources.MainMenu.ChillerPanel_Equipment_ValvesToolTip };
			coolingEquipment_valve.LargeImage = InterfaceUtils.GetIconImage("Chiller.Equipment.Valve.png");
			coolingEquipmentPulldownButton.AddPushButton(coolingEquipment_valve);

			// Runs the same command class as the heating join entry, under its own internal name
			// so that both buttons can exist.
			PushButtonData coolingEquipment_joinSystems = new PushButtonData("cooling_equipment_joinSystems",
				Resources.MainMenu.ChillerPanel_Equipment_JoinSystems,
				thisAssemblyPath,
				GetFullClassName(typeof(JoinOpenEndsCommand)))
			{ ToolTip = Resources.MainMenu.ChillerPanel_Equipment_JoinSystemsToolTip, LongDescription = Resources.MainMenu.HeatingPanel_Equipment_JoinSystemsDescription };
			coolingEquipment_joinSystems.LargeImage = InterfaceUtils.GetIconImage("Chiller.Equipment.Fancoil.png");
			coolingEquipmentPulldownButton.AddPushButton(coolingEquipment_joinSystems);

			PulldownButtonData coolingCalculationsPulldownButtonData = new PulldownButtonData("CHF_calculationsPulldownButtonData", Resources.MainMenu.ChillerPanel_Calculation) { ToolTip = Resources.MainMenu.ChillerPanel_CalculationToolTip };
			coolingCalculationsPulldownButtonData.LargeImage = InterfaceUtils.GetIconImage("Chiller.Calculations.png");
			PulldownButton coolingCalculationsPulldownButton = coolingRibbonPanel.AddItem(coolingCalculationsPulldownButtonData) as PulldownButton;

			// Commands.Chiller.Calculations.Sizing is resolved relative to the enclosing
			// PrivoNo.Interface namespace, because no using imports that namespace.
			PushButtonData coolingCalculations_sizes = new PushButtonData("CHF_calculations_sizing",
				Resources.MainMenu.ChillerPanel_Calculation_Sizes,
				thisAssemblyPath,
				typeof(Commands.Chiller.Calculations.Sizing).FullName)
			{ ToolTip = Resources.MainMenu.ChillerPanel_Calculation_SizesToolTip };
			coolingCalculations_sizes.LargeImage = InterfaceUtils.GetIconImage("Chiller.Calculations.Sizing.png");
			coolingCalculationsPulldownButton.AddPushButton(coolingCalculations_sizes);
			PushButtonData coolingCalculations_sizingAndBalancing = new PushButtonData("CHF_calculations_sizingAndBalancing",
				Resources.MainMenu.ChillerPanel_Calculation_Balancing,
				thisAssemblyPath,
				typeof(Commands.Chiller.Calculations.SizingAndBalancing).FullName)
			{ ToolTip = Resources.MainMenu.ChillerPanel_Calculation_BalancingToolTip };
			coolingCalculations_sizingAndBalancing.LargeImage = InterfaceUtils.GetIconImage("Chiller.Calculations.SizingAndBalancing.png");
			coolingCalculationsPulldownButton.AddPushButton(coolingCalculations_sizingAndBalancing);

			// Reports panel with a single large button.
			RibbonPanel reportsRibbonPanel = application.CreateRibbonPanel(cloudTabName, Resources.MainMenu.ReportsPanel);
			RuntimeSettings.MenuSettings.AddInProjectPanel(reportsRibbonPanel);

			PushButtonData reportEngineeringSystems = new PushButtonData("reports_reportEngineeringSystems",
				Resources.MainMenu.ReportsPanel_ReportAll,
				thisAssemblyPath,
				typeof(ReportEngineeringSystems).FullName)
			{ ToolTip = Resources.MainMenu.ReportsPanel_ReportAllToolTip };
			reportEngineeringSystems.LargeImage = InterfaceUtils.GetIconImage("Reports.ReportEngineeringSystems.png");
			reportsRibbonPanel.AddItem(reportEngineeringSystems);

			// The about command is also named by a literal string. Like AttachParameters, it is
			// not checked at compile time and must be edited by hand if the class moves.
			RibbonPanel pluginPanel = application.CreateRibbonPanel(cloudTabName, Resources.MainMenu.AboutPanel);
			PushButtonData aboutPlugin = new PushButtonData("settings_aboutPlugin",
				Resources.MainMenu.AboutPanel_About,
				thisAssemblyPath,
				"PrivoNo.Interface.Commands.Settings.AboutPlugin")
			{ ToolTip = Resources.MainMenu.AboutPanel_AboutToolTip };
			aboutPlugin.LargeImage = InterfaceUtils.GetIconImage("Settings.AboutPlugin.png");
			pluginPanel.AddItem(aboutPlugin);

			// The repo panel is created last, so it sits at the right end of the tab. This call
			// also runs before MenuCreated is set, so a failure inside it leaves the flag false as
			// well.
			AddFamilyRepoCommands(application, cloudTabName, thisAssemblyPath);
			MenuCreated = true;
		}	

		/// <summary>
		/// Builds the repo panel: one pulldown of twelve parameter commands, all tied to the same
		/// availability class. It is static and uses no instance state; the tab name and assembly
		/// path come from CreateMenu. It must run after CreateRibbonTab because it creates its
		/// panel on that tab.
		/// </summary>
		private static void AddFamilyRepoCommands(UIControlledApplication application, string cloudTabName, string thisAssemblyPath)
		{
			RibbonPanel repoRibbonPanel = application.CreateRibbonPanel(cloudTabName, Resources.MainMenu.RepoPanel);
			// Unlike every panel created in CreateMenu, this one is handed to
			// AddInFamilyEditorPanel instead of AddInProjectPanel.
			RuntimeSettings.MenuSettings.AddInFamilyEditorPanel(repoRibbonPanel);
			PulldownButtonData addParameters = new PulldownButtonData("repo_equipmentParametersPulldownButtonData", Resources.MainMenu.RepoPanel_AddParameters) { ToolTip = Resources.MainMenu.RepoPanel_AddParametersToolTip };
			addParameters.LargeImage = InterfaceUtils.GetIconImage("Repo.EquipmentParameters.png");
			// This line uses an explicit cast where CreateMenu uses as. A result that is not a
			// PulldownButton throws InvalidCastException here instead of leaving a null reference.
			PulldownButton addParametersDropDown = (PulldownButton)repoRibbonPanel.AddItem(addParameters);

			// All items land in one list, grouped only by the separators.
			PushButtonData airTerminal = new PushButtonData("repo_equipmentParameters_airTerminal",
				Resources.MainMenu.RepoPanel_AddParameters_AirTerminal,
				thisAssemblyPath,
				GetFullClassName(typeof(Commands.Repo.AirTerminal)))
			{ ToolTip = Resources.MainMenu.RepoPanel_AddParameters_AirTerminalToolTip };
			airTerminal.LargeImage = InterfaceUtils.GetIconImage("Repo.EquipmentParameters.AirTerminal.png");
			// AvailabilityClassName names an IExternalCommandAvailability class that Revit queries
			// to decide whether the button is enabled. Every repo entry names
			// FamilyEditorAvailability, so all twelve share one rule. The buttons built in
			// CreateMenu set no availability class.
			airTerminal.AvailabilityClassName = GetFullClassName(typeof(FamilyEditorAvailability));
			addParametersDropDown.AddPushButton(airTerminal);

			PushButtonData damper = new PushButtonData("repo_equipmentParameters_damper",
				Resources.MainMenu.RepoPanel_AddParameters_Damper,
				thisAssemblyPath,
				GetFullClassName(typeof(Commands.Repo.Damper)))
			{ ToolTip = Resources.MainMenu.RepoPanel_AddParameters_DamperToolTip };
			damper.LargeImage = InterfaceUtils.GetIconImage("Repo.EquipmentParameters.Damper.png");
			damper.AvailabilityClassName = GetFullClassName(typeof(FamilyEditorAvailability));
			addParametersDropDown.AddPushButton(damper);

			PushButtonData smokeDamper = new PushButtonData("repo_equipmentParameters_smokeRemovalDamper",
				Resources.MainMenu.RepoPanel_AddParameters_SmokeRemovalDamper,
				thisAssemblyPath,
				GetFullClassName(typeof(Commands.Repo.SmokeRevomalDamper)))
			{ ToolTip = Resources.MainMenu.RepoPanel_AddParameters_SmokeRemovalDamperToolTip };
			smokeDamper.LargeImage = InterfaceUtils.GetIconImage("Repo.EquipmentParameters.SmokeRemovalDamper.png");
			smokeDamper.AvailabilityClassName = GetFullClassName(typeof(FamilyEditorAvailability));
			addParametersDropDown.AddPushButton(smokeDamper);

			PushButtonData smokeWallDamper = new PushButtonData("repo_equipmentParameters_smokeRemovalWallDamper",
				Resources.MainMenu.RepoPanel_AddParameters_SmokeRemovalWallDamper,
				thisAssemblyPath,
				GetFullClassName(typeof(Commands.Repo.SmokeRevomalWallDamper)))
			{ ToolTip = Resources.MainMenu.RepoPanel_AddParameters_SmokeRemovalWallDamperToolTip };
			smokeWallDamper.LargeImage = InterfaceUtils.GetIconImage("Repo.EquipmentParameters.SmokeRemovalWallDamper.png");
			smokeWallDamper.AvailabilityClassName = GetFullClassName(typeof(FamilyEditorAvailability));
			addParametersDropDown.AddPushButton(smokeWallDamper);

			// ventOther and hydraulicOther both run Commands.Repo.Other and differ only in
			// internal name, caption, tooltip and icon. Their positions place one in the first
			// group and the other in the second group.
			PushButtonData ventOther = new PushButtonData("repo_equipmentParameters_ventilationNone",
				Resources.MainMenu.RepoPanel_AddParameters_OtherVent,
				thisAssemblyPath,
				GetFullClassName(typeof(Commands.Repo.Other)))
			{ ToolTip = Resources.MainMenu.RepoPanel_AddParameters_OtherVentToolTip };
			ventOther.LargeImage = InterfaceUtils.GetIconImage("Repo.EquipmentParameters.VentilationNone.png");
			ventOther.AvailabilityClassName = GetFullClassName(typeof(FamilyEditorAvailability));
			addParametersDropDown.AddPushButton(ventOther);

			// First separator, closing the group of five entries: air terminal, damper, the two
			// smoke removal dampers and the first Other.
			addParametersDropDown.AddSeparator();

			PushButtonData valve = new PushButtonData("repo_equipmentParameters_regulatingValve",
				Resources.MainMenu.RepoPanel_AddParameters_regulatingValve,
				thisAssemblyPath,
				GetFullClassName(typeof(Commands.Repo.RegulatingValve)))
			{ ToolTip = Resources.MainMenu.RepoPanel_AddParameters_regulatingValveToolTip };
			valve.LargeImage = InterfaceUtils.GetIconImage("Repo.EquipmentParameters.RegulatingValve.png");
			valve.AvailabilityClassName = GetFullClassName(typeof(FamilyEditorAvailability));
			addParametersDropDown.AddPushButton(valve);

			PushButtonData accessory = new PushButtonData("repo_equipmentParameters_accessory",
				Resources.MainMenu.RepoPanel_AddParameters_accessory,
				thisAssemblyPath,
				GetFullClassName(typeof(Commands.Repo.Accessory)))
			{ ToolTip = Resources.MainMenu.RepoPanel_AddParameters_accessoryToolTip };
			accessory.LargeImage = InterfaceUtils.GetIconImage("Repo.EquipmentParameters.Accessory.png");
			accessory.AvailabilityClassName = GetFullClassName(typeof(FamilyEditorAvailability));
			addParametersDropDown.AddPushButton(accessory);

			PushButtonData collector = new PushButtonData("repo_equipmentParameters_heatingCollector",
				Resources.MainMenu.RepoPanel_AddParameters_collector,
				thisAssemblyPath,
				GetFullClassName(typeof(Commands.Repo.HeatingCollector)))
			{ ToolTip = Resources.MainMenu.RepoPanel_AddParameters_collectorToolTip };
			// collector reuses the Accessory icon file instead of having one of its own.
			collector.LargeImage = InterfaceUtils.GetIconImage("Repo.EquipmentParameters.Accessory.png");
			collector.AvailabilityClassName = GetFullClassName(typeof(FamilyEditorAvailability));
			addParametersDropDown.AddPushButton(collector);

			PushButtonData hydraulicOther = new PushButtonData("repo_equipmentParameters_hydraulicNone",
				Resources.MainMenu.RepoPanel_AddParameters_OtherHydraulic,
				thisAssemblyPath,
				GetFullClassName(typeof(Commands.Repo.Other)))
			{ ToolTip = Resources.MainMenu.RepoPanel_AddParameters_OtherHydraulicToolTip };
			hydraulicOther.LargeImage = InterfaceUtils.GetIconImage("Repo.EquipmentParameters.HydraulicNone.png");
			hydraulicOther.AvailabilityClassName = GetFullClassName(typeof(FamilyEditorAvailability));
			addParametersDropDown.AddPushButton(hydraulicOther);

			// Second separator, after four entries: valve, accessory, collector and the second
			// Other.
			addParametersDropDown.AddSeparator();

			PushButtonData fancoil = new PushButtonData("repo_equipmentParameters_fancoil",
				Resources.MainMenu.RepoPanel_AddParameters_fancoil,
				thisAssemblyPath,
				GetFullClassName(typeof(Commands.Repo.Fancoil)))
			{ ToolTip = Resources.MainMenu.RepoPanel_AddParameters_fancoilToolTip };
			fancoil.LargeImage = InterfaceUtils.GetIconImage("Repo.EquipmentParameters.Fancoil.png");
			fancoil.AvailabilityClassName = GetFullClassName(typeof(FamilyEditorAvailability));
			addParametersDropDown.AddPushButton(fancoil);

			PushButtonData chiller = new PushButtonData("repo_equipmentParameters_chiller",
				Resources.MainMenu.RepoPanel_AddParameters_chiller,
				thisAssemblyPath,
				GetFullClassName(typeof(Commands.Repo.Chiller)))
			{ ToolTip = Resources.MainMenu.RepoPanel_AddParameters_chillerToolTip };
			chiller.LargeImage = InterfaceUtils.GetIconImage("Repo.EquipmentParameters.Chiller.png");
			chiller.AvailabilityClassName = GetFullClassName(typeof(FamilyEditorAvailability));
			addParametersDropDown.AddPushButton(chiller);

			// Third separator, closing the two-entry group of fancoil and chiller.
			addParametersDropDown.AddSeparator();

			// The heating terminal is the last item, under the final separator.
			PushButtonData heatingTerminal = new PushButtonData("repo_equipmentParameters_heatingTerminal",
				Resources.MainMenu.RepoPanel_AddParameters_heatingTerminal,
				thisAssemblyPath,
				GetFullClassName(typeof(Commands.Repo.HeatingTerminal)))
			{ ToolTip = Resources.MainMenu.RepoPanel_AddParameters_heatingTerminalToolTip };
			heatingTerminal.LargeImage = InterfaceUtils.GetIconImage("Repo.EquipmentParameters.HeatingTerminal.png");
			heatingTerminal.AvailabilityClassName = GetFullClassName(typeof(FamilyEditorAvailability));
			addParametersDropDown.AddPushButton(heatingTerminal);
		}

		/// <summary>
		/// Returns type.FullName, or throws ArgumentNullException naming the parameter when either
		/// the type or its FullName is null. For a plain class passed through typeof it returns the
		/// namespace-qualified name, for example
		/// "PrivoNo.Interface.Commands.Heating.Equipment.Valve" for the Valve alias.
		/// </summary>
		private static string GetFullClassName(Type type)
		{
			// The null-conditional operator sends a null type and a null FullName down the same
			// path into the single check below.
			string fullName = type?.FullName;
			if (fullName == null)
			{
				throw new ArgumentNullException(nameof(type));
			}

			return fullName;
		}
	}
}
