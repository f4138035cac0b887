namespace PrivoNo.Resources {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str, или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class MainMenu {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MainMenu() {
        }
        
        /// <summary>
        ///   Возврат кэшированного экземпляра ResourceManager, использованного этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PrivoNo.Resources.MainMenu", typeof(MainMenu).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Справка.
        /// </summary>
        internal static string AboutPanel {
            get {
                return ResourceManager.GetString("AboutPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на О плагине.
        /// </summary>
        internal static string AboutPanel_About {
            get {
                return ResourceManager.GetString("AboutPanel_About", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сведения о версии плагина..
        /// </summary>
        internal static string AboutPanel_AboutToolTip {
            get {
                return ResourceManager.GetString("AboutPanel_AboutToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Холодоснабжение.
        /// </summary>
        internal static string ChillerPanel {
            get {
                return ResourceManager.GetString("ChillerPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчёт.
        /// </summary>
        internal static string ChillerPanel_Calculation {
            get {
                return ResourceManager.GetString("ChillerPanel_Calculation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подбор диаметров и увязка.
        /// </summary>
        internal static string ChillerPanel_Calculation_Balancing {
            get {
                return ResourceManager.GetString("ChillerPanel_Calculation_Balancing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Гидравлический расчёт системы с подбором диаметров трубопроводов и увязкой колец..
        /// </summary>
        internal static string ChillerPanel_Calculation_BalancingToolTip {
            get {
                return ResourceManager.GetString("ChillerPanel_Calculation_BalancingToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подбор диаметров.
        /// </summary>
        internal static string ChillerPanel_Calculation_Sizes {
            get {
                return ResourceManager.GetString("ChillerPanel_Calculation_Sizes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Гидравлический расчёт системы с подбором диаметров трубопроводов..
        /// </summary>
        internal static string ChillerPanel_Calculation_SizesToolTip {
            get {
                return ResourceManager.GetString("ChillerPanel_Calculation_SizesToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Гидравлический расчёт чиллерно-фанкойльных систем..
        /// </summary>
        internal static string ChillerPanel_CalculationToolTip {
            get {
                return ResourceManager.GetString("ChillerPanel_CalculationToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Оборудование.
        /// </summary>
        internal static string ChillerPanel_Equipment {
            get {
                return ResourceManager.GetString("ChillerPanel_Equipment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Соединить открытые концы.
        /// </summary>
        internal static string ChillerPanel_Equipment_JoinSystems {
            get {
                return ResourceManager.GetString("ChillerPanel_Equipment_JoinSystems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Соединяет открытые концы подающего и обратного трубопроводов..
        /// </summary>
        internal static string ChillerPanel_Equipment_JoinSystemsToolTip {
            get {
                return ResourceManager.GetString("ChillerPanel_Equipment_JoinSystemsToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Арматура.
        /// </summary>
        internal static string ChillerPanel_Equipment_Valves {
            get {
                return ResourceManager.GetString("ChillerPanel_Equipment_Valves", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подбор регулирующей арматуры на портале оборудования..
        /// </summary>
        internal static string ChillerPanel_Equipment_ValvesToolTip {
            get {
                return ResourceManager.GetString("ChillerPanel_Equipment_ValvesToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подбор оборудования чиллерно-фанкойльных систем..
        /// </summary>
        internal static string ChillerPanel_EquipmentToolTip {
            get {
                return ResourceManager.GetString("ChillerPanel_EquipmentToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отопление.
        /// </summary>
        internal static string HeatingPanel {
            get {
                return ResourceManager.GetString("HeatingPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчёт.
        /// </summary>
        internal static string HeatingPanel_Calculation {
            get {
                return ResourceManager.GetString("HeatingPanel_Calculation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подбор диаметров и увязка.
        /// </summary>
        internal static string HeatingPanel_Calculation_Balancing {
            get {
                return ResourceManager.GetString("HeatingPanel_Calculation_Balancing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Гидравлический расчёт системы с подбором диаметров трубопроводов и увязкой колец..
        /// </summary>
        internal static string HeatingPanel_Calculation_BalancingToolTip {
            get {
                return ResourceManager.GetString("HeatingPanel_Calculation_BalancingToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подбор диаметров.
        /// </summary>
        internal static string HeatingPanel_Calculation_Sizes {
            get {
                return ResourceManager.GetString("HeatingPanel_Calculation_Sizes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Гидравлический расчёт системы с подбором диаметров трубопроводов..
        /// </summary>
        internal static string HeatingPanel_Calculation_SizesToolTip {
            get {
                return ResourceManager.GetString("HeatingPanel_Calculation_SizesToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Гидравлический расчёт систем отопления..
        /// </summary>
        internal static string HeatingPanel_CalculationToolTip {
            get {
                return ResourceManager.GetString("HeatingPanel_CalculationToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Оборудование.
        /// </summary>
        internal static string HeatingPanel_Equipment {
            get {
                return ResourceManager.GetString("HeatingPanel_Equipment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отопительные приборы.
        /// </summary>
        internal static string HeatingPanel_Equipment_HeatingTerminals {
            get {
                return ResourceManager.GetString("HeatingPanel_Equipment_HeatingTerminals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подбор отопительных приборов на портале оборудования..
        /// </summary>
        internal static string HeatingPanel_Equipment_HeatingTerminalsToolTip {
            get {
                return ResourceManager.GetString("HeatingPanel_Equipment_HeatingTerminalsToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Соединить открытые концы.
        /// </summary>
        internal static string HeatingPanel_Equipment_JoinSystems {
            get {
                return ResourceManager.GetString("HeatingPanel_Equipment_JoinSystems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите два трубопровода с открытыми концами: один подающий и один обратный. Между их концами будет размещён соединительный элемент..
        /// </summary>
        internal static string HeatingPanel_Equipment_JoinSystemsDescription {
            get {
                return ResourceManager.GetString("HeatingPanel_Equipment_JoinSystemsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Соединяет открытые концы подающего и обратного трубопроводов..
        /// </summary>
        internal static string HeatingPanel_Equipment_JoinSystemsToolTip {
            get {
                return ResourceManager.GetString("HeatingPanel_Equipment_JoinSystemsToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Арматура.
        /// </summary>
        internal static string HeatingPanel_Equipment_Valves {
            get {
                return ResourceManager.GetString("HeatingPanel_Equipment_Valves", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подбор регулирующей арматуры на портале оборудования..
        /// </summary>
        internal static string HeatingPanel_Equipment_ValvesToolTip {
            get {
                return ResourceManager.GetString("HeatingPanel_Equipment_ValvesToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подбор оборудования систем отопления..
        /// </summary>
        internal static string HeatingPanel_EquipmentToolTip {
            get {
                return ResourceManager.GetString("HeatingPanel_EquipmentToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пересчитать радиаторы.
        /// </summary>
        internal static string HeatingPanel_RecalculateRadiators {
            get {
                return ResourceManager.GetString("HeatingPanel_RecalculateRadiators", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пересчитывает рассчитанные радиаторы по температурам теплоносителя..
        /// </summary>
        internal static string HeatingPanel_RecalculateRadiatorsToolTip {
            get {
                return ResourceManager.GetString("HeatingPanel_RecalculateRadiatorsToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Hvacr.cloud.
        /// </summary>
        internal static string PluginTabName {
            get {
                return ResourceManager.GetString("PluginTabName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проект.
        /// </summary>
        internal static string ProjectPanel {
            get {
                return ResourceManager.GetString("ProjectPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить параметры.
        /// </summary>
        internal static string ProjectPanel_AddParameters {
            get {
                return ResourceManager.GetString("ProjectPanel_AddParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавляет в проект общие параметры, нужные для расчётов..
        /// </summary>
        internal static string ProjectPanel_AddParametersToolTip {
            get {
                return ResourceManager.GetString("ProjectPanel_AddParametersToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Семейство.
        /// </summary>
        internal static string RepoPanel {
            get {
                return ResourceManager.GetString("RepoPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить параметры.
        /// </summary>
        internal static string RepoPanel_AddParameters {
            get {
                return ResourceManager.GetString("RepoPanel_AddParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Трубопроводная арматура.
        /// </summary>
        internal static string RepoPanel_AddParameters_accessory {
            get {
                return ResourceManager.GetString("RepoPanel_AddParameters_accessory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить в семейство параметры трубопроводной арматуры..
        /// </summary>
        internal static string RepoPanel_AddParameters_accessoryToolTip {
            get {
                return ResourceManager.GetString("RepoPanel_AddParameters_accessoryToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Воздухораспределитель.
        /// </summary>
        internal static string RepoPanel_AddParameters_AirTerminal {
            get {
                return ResourceManager.GetString("RepoPanel_AddParameters_AirTerminal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить в семейство параметры воздухораспределителя..
        /// </summary>
        internal static string RepoPanel_AddParameters_AirTerminalToolTip {
            get {
                return ResourceManager.GetString("RepoPanel_AddParameters_AirTerminalToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Чиллер.
        /// </summary>
        internal static string RepoPanel_AddParameters_chiller {
            get {
                return ResourceManager.GetString("RepoPanel_AddParameters_chiller", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить в семейство параметры чиллера..
        /// </summary>
        internal static string RepoPanel_AddParameters_chillerToolTip {
            get {
                return ResourceManager.GetString("RepoPanel_AddParameters_chillerToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Коллектор.
        /// </summary>
        internal static string RepoPanel_AddParameters_collector {
            get {
                return ResourceManager.GetString("RepoPanel_AddParameters_collector", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить в семейство параметры коллектора отопления..
        /// </summary>
        internal static string RepoPanel_AddParameters_collectorToolTip {
            get {
                return ResourceManager.GetString("RepoPanel_AddParameters_collectorToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Регулирующий клапан.
        /// </summary>
        internal static string RepoPanel_AddParameters_Damper {
            get {
                return ResourceManager.GetString("RepoPanel_AddParameters_Damper", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить в семейство параметры регулирующего клапана..
        /// </summary>
        internal static string RepoPanel_AddParameters_DamperToolTip {
            get {
                return ResourceManager.GetString("RepoPanel_AddParameters_DamperToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фанкойл.
        /// </summary>
        internal static string RepoPanel_AddParameters_fancoil {
            get {
                return ResourceManager.GetString("RepoPanel_AddParameters_fancoil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить в семейство параметры фанкойла..
        /// </summary>
        internal static string RepoPanel_AddParameters_fancoilToolTip {
            get {
                return ResourceManager.GetString("RepoPanel_AddParameters_fancoilToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отопительный прибор.
        /// </summary>
        internal static string RepoPanel_AddParameters_heatingTerminal {
            get {
                return ResourceManager.GetString("RepoPanel_AddParameters_heatingTerminal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить в семейство параметры отопительного прибора..
        /// </summary>
        internal static string RepoPanel_AddParameters_heatingTerminalToolTip {
            get {
                return ResourceManager.GetString("RepoPanel_AddParameters_heatingTerminalToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Прочее гидравлическое оборудование.
        /// </summary>
        internal static string RepoPanel_AddParameters_OtherHydraulic {
            get {
                return ResourceManager.GetString("RepoPanel_AddParameters_OtherHydraulic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить в семейство параметры прочего гидравлического оборудования..
        /// </summary>
        internal static string RepoPanel_AddParameters_OtherHydraulicToolTip {
            get {
                return ResourceManager.GetString("RepoPanel_AddParameters_OtherHydraulicToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Прочее вентиляционное оборудование.
        /// </summary>
        internal static string RepoPanel_AddParameters_OtherVent {
            get {
                return ResourceManager.GetString("RepoPanel_AddParameters_OtherVent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить в семейство параметры прочего вентиляционного оборудования..
        /// </summary>
        internal static string RepoPanel_AddParameters_OtherVentToolTip {
            get {
                return ResourceManager.GetString("RepoPanel_AddParameters_OtherVentToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Балансировочный клапан.
        /// </summary>
        internal static string RepoPanel_AddParameters_regulatingValve {
            get {
                return ResourceManager.GetString("RepoPanel_AddParameters_regulatingValve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить в семейство параметры балансировочного клапана..
        /// </summary>
        internal static string RepoPanel_AddParameters_regulatingValveToolTip {
            get {
                return ResourceManager.GetString("RepoPanel_AddParameters_regulatingValveToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Клапан дымоудаления.
        /// </summary>
        internal static string RepoPanel_AddParameters_SmokeRemovalDamper {
            get {
                return ResourceManager.GetString("RepoPanel_AddParameters_SmokeRemovalDamper", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить в семейство параметры клапана дымоудаления..
        /// </summary>
        internal static string RepoPanel_AddParameters_SmokeRemovalDamperToolTip {
            get {
                return ResourceManager.GetString("RepoPanel_AddParameters_SmokeRemovalDamperToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Стеновой клапан дымоудаления.
        /// </summary>
        internal static string RepoPanel_AddParameters_SmokeRemovalWallDamper {
            get {
                return ResourceManager.GetString("RepoPanel_AddParameters_SmokeRemovalWallDamper", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить в семейство параметры стенового клапана дымоудаления..
        /// </summary>
        internal static string RepoPanel_AddParameters_SmokeRemovalWallDamperToolTip {
            get {
                return ResourceManager.GetString("RepoPanel_AddParameters_SmokeRemovalWallDamperToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавляет в семейство параметры оборудования выбранного типа..
        /// </summary>
        internal static string RepoPanel_AddParametersToolTip {
            get {
                return ResourceManager.GetString("RepoPanel_AddParametersToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметры добавлены в семейство..
        /// </summary>
        internal static string RepoPanel_Attached {
            get {
                return ResourceManager.GetString("RepoPanel_Attached", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Команда доступна только в редакторе семейств..
        /// </summary>
        internal static string RepoPanel_Warning {
            get {
                return ResourceManager.GetString("RepoPanel_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отчёты.
        /// </summary>
        internal static string ReportsPanel {
            get {
                return ResourceManager.GetString("ReportsPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отчёт по системам.
        /// </summary>
        internal static string ReportsPanel_ReportAll {
            get {
                return ResourceManager.GetString("ReportsPanel_ReportAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Открывает отчёт по всем рассчитанным системам проекта..
        /// </summary>
        internal static string ReportsPanel_ReportAllToolTip {
            get {
                return ResourceManager.GetString("ReportsPanel_ReportAllToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Холодоснабжение.
        /// </summary>
        internal static string Settings_Chiller {
            get {
                return ResourceManager.GetString("Settings_Chiller", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки гидравлического расчёта чиллерно-фанкойльных систем..
        /// </summary>
        internal static string Settings_ChillerToolTip {
            get {
                return ResourceManager.GetString("Settings_ChillerToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отопление.
        /// </summary>
        internal static string Settings_Heating {
            get {
                return ResourceManager.GetString("Settings_Heating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки гидравлического расчёта систем отопления..
        /// </summary>
        internal static string Settings_HeatingToolTip {
            get {
                return ResourceManager.GetString("Settings_HeatingToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки.
        /// </summary>
        internal static string SettingsPanel {
            get {
                return ResourceManager.GetString("SettingsPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки расчёта.
        /// </summary>
        internal static string SettingsPanel_SpecifySettings {
            get {
                return ResourceManager.GetString("SettingsPanel_SpecifySettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Задать настройки расчёта систем..
        /// </summary>
        internal static string SettingsPanel_SpecifySettingsToolTip {
            get {
                return ResourceManager.GetString("SettingsPanel_SpecifySettingsToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Аэродинамический расчёт.
        /// </summary>
        internal static string SmokeRemovalPanel_Calculation {
            get {
                return ResourceManager.GetString("SmokeRemovalPanel_Calculation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Аэродинамический расчёт системы противодымной вентиляции..
        /// </summary>
        internal static string SmokeRemovalPanel_CalculationToolTip {
            get {
                return ResourceManager.GetString("SmokeRemovalPanel_CalculationToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Противодымная вентиляция.
        /// </summary>
        internal static string SmoveRemovalPanel {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Оборудование.
        /// </summary>
        internal static string SmoveRemovalPanel_Equipment {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_Equipment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Воздухораспределители.
        /// </summary>
        internal static string SmoveRemovalPanel_Equipment_AirTerminals {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_Equipment_AirTerminals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подбор воздухораспределителей противодымной вентиляции на портале оборудования..
        /// </summary>
        internal static string SmoveRemovalPanel_Equipment_AirTerminalsToolTip {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_Equipment_AirTerminalsToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Клапаны.
        /// </summary>
        internal static string SmoveRemovalPanel_Equipment_Dampers {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_Equipment_Dampers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подбор противопожарных клапанов на портале оборудования..
        /// </summary>
        internal static string SmoveRemovalPanel_Equipment_DampersToolTip {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_Equipment_DampersToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вентиляторы.
        /// </summary>
        internal static string SmoveRemovalPanel_Equipment_Fans {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_Equipment_Fans", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подбор вентиляторов противодымной вентиляции на портале оборудования..
        /// </summary>
        internal static string SmoveRemovalPanel_Equipment_FansToolTip {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_Equipment_FansToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подбор оборудования противодымной вентиляции..
        /// </summary>
        internal static string SmoveRemovalPanel_EquipmentToolTip {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_EquipmentToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчёт параметров.
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подпор в шахту лифта (холлы на всех этажах).
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorHallAllFloors {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorHallAllFloors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчёт подачи воздуха в шахту лифта с лифтовыми холлами на всех этажах..
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorHallAllFloorsToolTip {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorHallAllFloorsToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подпор в шахту лифта (холл на первом этаже).
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorHallFirstFloor {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorHallFirstFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчёт подачи воздуха в шахту лифта с лифтовым холлом на первом этаже..
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorHallFirstFloorToolTip {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorHallFirstFloorToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подпор в шахту надземного лифта (холл на первом этаже).
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorOnGroundHallFirstFloor {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorOnGroundHallFirstFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчёт подачи воздуха в шахту лифта надземных этажей с лифтовым холлом на первом этаже..
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorOnGroundHallFirstFloorToolTip {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorOnGroundHallFirstFloorToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подпор в шахту надземного лифта (без холла).
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorOnGroundNoHall {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorOnGroundNoHall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчёт подачи воздуха в шахту лифта надземных этажей без лифтового холла..
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorOnGroundNoHallToolTip {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorOnGroundNoHallToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подпор в шахту подземного лифта (холлы на всех этажах).
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorUndergroundHallAllFloors {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorUndergroundHallAllFloors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчёт подачи воздуха в шахту лифта подземных этажей с лифтовыми холлами на всех этажах..
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorUndergroundHallAllFloorsToolTip {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_ElevatorUndergroundHallAllFloorsToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дымоудаление из коридора.
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_FromHallway {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_FromHallway", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчёт параметров системы дымоудаления из коридора..
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_FromHallwayToolTip {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_FromHallwayToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дымоудаление из помещения.
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_FromRoom {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_FromRoom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчёт параметров системы дымоудаления из помещения..
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_FromRoomToolTip {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_FromRoomToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подпор в тамбур-шлюз (дверь закрыта).
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_GatewayClosedDoor {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_GatewayClosedDoor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчёт подачи воздуха в тамбур-шлюз при закрытой двери..
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_GatewayClosedDoorToolTip {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_GatewayClosedDoorToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подпор в тамбур-шлюз (дверь открыта).
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_GatewayOpenDoor {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_GatewayOpenDoor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчёт подачи воздуха в тамбур-шлюз при открытой двери..
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_GatewayOpenDoorToolTip {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_GatewayOpenDoorToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подпор в лестничную клетку внутри помещения.
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_StairsInsideRoom {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_StairsInsideRoom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчёт подачи воздуха в лестничную клетку, расположенную внутри помещения..
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_StairsInsideRoomToolTip {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_StairsInsideRoomToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подпор в лестничную клетку без помещения.
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_StairsNoRoom {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_StairsNoRoom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчёт подачи воздуха в лестничную клетку, выход из которой ведёт не через помещение..
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_StairsNoRoomToolTip {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_StairsNoRoomToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подпор в лестничную клетку с помещением.
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_StairsRoom {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_StairsRoom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчёт подачи воздуха в лестничную клетку, выход из которой ведёт через помещение..
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_StairsRoomToolTip {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_StairsRoomToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подпор в подземную лестничную клетку.
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_StairsUnderground {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_StairsUnderground", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчёт подачи воздуха в лестничную клетку подземных этажей..
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculation_StairsUndergroundToolTip {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculation_StairsUndergroundToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчёт параметров систем противодымной вентиляции..
        /// </summary>
        internal static string SmoveRemovalPanel_SmokeRemovalCalculationToolTip {
            get {
                return ResourceManager.GetString("SmoveRemovalPanel_SmokeRemovalCalculationToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вентиляция.
        /// </summary>
        internal static string VentilationPanel {
            get {
                return ResourceManager.GetString("VentilationPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчёт.
        /// </summary>
        internal static string VentilationPanel_Calculation {
            get {
                return ResourceManager.GetString("VentilationPanel_Calculation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подбор сечений и увязка.
        /// </summary>
        internal static string VentilationPanel_Calculation_Balancing {
            get {
                return ResourceManager.GetString("VentilationPanel_Calculation_Balancing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Аэродинамический расчёт системы с подбором сечений воздуховодов и увязкой ветвей..
        /// </summary>
        internal static string VentilationPanel_Calculation_BalancingToolTip {
            get {
                return ResourceManager.GetString("VentilationPanel_Calculation_BalancingToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подбор сечений.
        /// </summary>
        internal static string VentilationPanel_Calculation_Sizing {
            get {
                return ResourceManager.GetString("VentilationPanel_Calculation_Sizing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Аэродинамический расчёт системы с подбором сечений воздуховодов..
        /// </summary>
        internal static string VentilationPanel_Calculation_SizingToolTip {
            get {
                return ResourceManager.GetString("VentilationPanel_Calculation_SizingToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Аэродинамический расчёт систем вентиляции..
        /// </summary>
        internal static string VentilationPanel_CalculationToolTip {
            get {
                return ResourceManager.GetString("VentilationPanel_CalculationToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Оборудование.
        /// </summary>
        internal static string VentilationPanel_Equipment {
            get {
                return ResourceManager.GetString("VentilationPanel_Equipment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вентиляционная установка.
        /// </summary>
        internal static string VentilationPanel_Equipment_AHU {
            get {
                return ResourceManager.GetString("VentilationPanel_Equipment_AHU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подбор вентиляционной установки на портале оборудования..
        /// </summary>
        internal static string VentilationPanel_Equipment_AHUToolTip {
            get {
                return ResourceManager.GetString("VentilationPanel_Equipment_AHUToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Воздухораспределители.
        /// </summary>
        internal static string VentilationPanel_Equipment_AirTerminals {
            get {
                return ResourceManager.GetString("VentilationPanel_Equipment_AirTerminals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подбор воздухораспределителей на портале оборудования..
        /// </summary>
        internal static string VentilationPanel_Equipment_AirTerminalsToolTip {
            get {
                return ResourceManager.GetString("VentilationPanel_Equipment_AirTerminalsToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Клапаны.
        /// </summary>
        internal static string VentilationPanel_Equipment_Dampers {
            get {
                return ResourceManager.GetString("VentilationPanel_Equipment_Dampers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подбор регулирующих клапанов на портале оборудования..
        /// </summary>
        internal static string VentilationPanel_Equipment_DampersToolTip {
            get {
                return ResourceManager.GetString("VentilationPanel_Equipment_DampersToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вентиляторы.
        /// </summary>
        internal static string VentilationPanel_Equipment_Fans {
            get {
                return ResourceManager.GetString("VentilationPanel_Equipment_Fans", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подбор вентиляторов на портале оборудования..
        /// </summary>
        internal static string VentilationPanel_Equipment_FansToolTip {
            get {
                return ResourceManager.GetString("VentilationPanel_Equipment_FansToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подбор оборудования систем вентиляции..
        /// </summary>
        internal static string VentilationPanel_EquipmentToolTip {
            get {
                return ResourceManager.GetString("VentilationPanel_EquipmentToolTip", resourceCulture);
            }
        }
    }
}
