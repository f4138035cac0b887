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
    internal class Messages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Messages() {
        }
        
        /// <summary>
        ///   Возврат кэшированного экземпляра ResourceManager, использованного этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PrivoNo.Resources.Messages", typeof(Messages).Assembly);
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
        ///   Ищет локализованную строку с дополнительными сведениями о плагине.
        /// </summary>
        internal static string AboutPluginAdditionalInfo {
            get {
                return ResourceManager.GetString("AboutPluginAdditionalInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на О плагине Hvacr.cloud.
        /// </summary>
        internal static string AboutPluginHeader {
            get {
                return ResourceManager.GetString("AboutPluginHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Версия: 14.
        /// </summary>
        internal static string AboutPluginText {
            get {
                return ResourceManager.GetString("AboutPluginText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на О плагине.
        /// </summary>
        internal static string AboutPluginTitle {
            get {
                return ResourceManager.GetString("AboutPluginTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Привязка параметров завершена.
        /// </summary>
        internal static string AttachingParametersEnergyAnalysis {
            get {
                return ResourceManager.GetString("AttachingParametersEnergyAnalysis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Привязка параметров завершена.
        /// </summary>
        internal static string AttachingParametersEngineeringSystems {
            get {
                return ResourceManager.GetString("AttachingParametersEngineeringSystems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Привязка параметров завершена.
        /// </summary>
        internal static string AttachingParametersEquipment {
            get {
                return ResourceManager.GetString("AttachingParametersEquipment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Успешно добавлены параметры проекта в шахту лифта.
        /// </summary>
        internal static string AttachingParametersToProject {
            get {
                return ResourceManager.GetString("AttachingParametersToProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Привязка параметров завершена.
        /// </summary>
        internal static string AttachingParametersVentilationSystems {
            get {
                return ResourceManager.GetString("AttachingParametersVentilationSystems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Привязка параметров завершена.
        /// </summary>
        internal static string AttachingParametersVRFSystems {
            get {
                return ResourceManager.GetString("AttachingParametersVRFSystems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчёт завершён.
        /// </summary>
        internal static string CalculationEnded {
            get {
                return ResourceManager.GetString("CalculationEnded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Колено обработано.
        /// </summary>
        internal static string CalculationResultCircularBends {
            get {
                return ResourceManager.GetString("CalculationResultCircularBends", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Воздуховод обработан.
        /// </summary>
        internal static string CalculationResultDucts {
            get {
                return ResourceManager.GetString("CalculationResultDucts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Трубопровод обработан.
        /// </summary>
        internal static string CalculationResultFreonPipes {
            get {
                return ResourceManager.GetString("CalculationResultFreonPipes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Трубопровод обработан.
        /// </summary>
        internal static string CalculationResultPipes {
            get {
                return ResourceManager.GetString("CalculationResultPipes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Переход обработан.
        /// </summary>
        internal static string CalculationResultReductions {
            get {
                return ResourceManager.GetString("CalculationResultReductions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Коллектор обработан.
        /// </summary>
        internal static string CalculationResultRefnets {
            get {
                return ResourceManager.GetString("CalculationResultRefnets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Регулирующая арматура на радиаторах обработана.
        /// </summary>
        internal static string CalculationResultRegulatingRadiators {
            get {
                return ResourceManager.GetString("CalculationResultRegulatingRadiators", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Регулирующая арматура обработана.
        /// </summary>
        internal static string CalculationResultRegulatingTerminals {
            get {
                return ResourceManager.GetString("CalculationResultRegulatingTerminals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начинаем обрабатывать модель….
        /// </summary>
        internal static string CalculationResultStartRecording {
            get {
                return ResourceManager.GetString("CalculationResultStartRecording", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ответвление обработанно.
        /// </summary>
        internal static string CalculationResultTaps {
            get {
                return ResourceManager.GetString("CalculationResultTaps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тройник обработан.
        /// </summary>
        internal static string CalculationResultTBranches {
            get {
                return ResourceManager.GetString("CalculationResultTBranches", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Терминал обработан.
        /// </summary>
        internal static string CalculationResultTerminals {
            get {
                return ResourceManager.GetString("CalculationResultTerminals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Арматура обработанна.
        /// </summary>
        internal static string CalculationResultValves {
            get {
                return ResourceManager.GetString("CalculationResultValves", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Элемент дерева VRF-системы обработан.
        /// </summary>
        internal static string CalculationResultVRFSystem {
            get {
                return ResourceManager.GetString("CalculationResultVRFSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Крестовина обработана.
        /// </summary>
        internal static string CalculationResultXBranches {
            get {
                return ResourceManager.GetString("CalculationResultXBranches", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Укажите элемент разводящей линии чиллерно-фанкойльной системы..
        /// </summary>
        internal static string ChillerFancoilSystemElementSelection {
            get {
                return ResourceManager.GetString("ChillerFancoilSystemElementSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчет VRF-систем: Командные параметры настроены.
        /// </summary>
        internal static string CommonVRFParametersAreSet {
            get {
                return ResourceManager.GetString("CommonVRFParametersAreSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Получение данных.
        /// </summary>
        internal static string DataCollection {
            get {
                return ResourceManager.GetString("DataCollection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Импорт оборудования.
        /// </summary>
        internal static string EquipmentImport {
            get {
                return ResourceManager.GetString("EquipmentImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Окно можно будет открыть, нажав на кнопку &quot;Обновить дерево&quot;..
        /// </summary>
        internal static string EquipmentImportIsOverMessage {
            get {
                return ResourceManager.GetString("EquipmentImportIsOverMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Запись в историю расчётов завершена.
        /// </summary>
        internal static string EquipmentImportIsOverTitle {
            get {
                return ResourceManager.GetString("EquipmentImportIsOverTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Укажите элемент разводящей линии гидравлической системы..
        /// </summary>
        internal static string HydraulicSystemElementSelection {
            get {
                return ResourceManager.GetString("HydraulicSystemElementSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для соединения оба трубопровода должны принадлежать систем.
        /// </summary>
        internal static string JoinOpenEnds_BothMustBelongSystems {
            get {
                return ResourceManager.GetString("JoinOpenEnds_BothMustBelongSystems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Можно выбирать только два трубопровода, а вы выбирете {0}.
        /// </summary>
        internal static string JoinOpenEnds_MoreThanTwoPipes {
            get {
                return ResourceManager.GetString("JoinOpenEnds_MoreThanTwoPipes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В охладительных системах можно соединять только подачу и трубопроводы возврата..
        /// </summary>
        internal static string JoinOpenEnds_MustBeSupplyAndReturnPair {
            get {
                return ResourceManager.GetString("JoinOpenEnds_MustBeSupplyAndReturnPair", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В выбранных систем нет открытых концов. Снимите видимость с лишних трубопроводов, чтобы упростить процесс..
        /// </summary>
        internal static string JoinOpenEnds_NoOpenEnds {
            get {
                return ResourceManager.GetString("JoinOpenEnds_NoOpenEnds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Трубопроводы не выбраны. Если не получается выбрать трубопровод, переключитесь на 3D вид..
        /// </summary>
        internal static string JoinOpenEnds_NoPipesSelected {
            get {
                return ResourceManager.GetString("JoinOpenEnds_NoPipesSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Необходимо выбрать и выбрать два трубопровода с открытыми концами в пределах одной системы(в одной из систем должно быть как минимум два открытых конца)..
        /// </summary>
        internal static string JoinOpenEnds_SelectTwoPipes {
            get {
                return ResourceManager.GetString("JoinOpenEnds_SelectTwoPipes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В модели уже есть ЕАДМ.
        /// </summary>
        internal static string ModelAlreadyContainsEADM {
            get {
                return ResourceManager.GetString("ModelAlreadyContainsEADM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Если хотите оставить его нажмите кнопку &quot;No&quot;, иначе кнопку &quot;Yes&quot;.
        /// </summary>
        internal static string ModelAlreadyContainsEADMDescription {
            get {
                return ResourceManager.GetString("ModelAlreadyContainsEADMDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Корректное заполнение данных параметров влияет на корректность расчета.
        /// </summary>
        internal static string ParametersHasBeenBindedMessage {
            get {
                return ResourceManager.GetString("ParametersHasBeenBindedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Произведено добавление параметров для расчета.
        /// </summary>
        internal static string ParametersHasBeenBindedTitle {
            get {
                return ResourceManager.GetString("ParametersHasBeenBindedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Укажите элемент системы компенсации дымоудаления..
        /// </summary>
        internal static string SelectCompensationSystemElement {
            get {
                return ResourceManager.GetString("SelectCompensationSystemElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Укажите элемент системы подпора воздуха..
        /// </summary>
        internal static string SelectOverpressureSystemElement {
            get {
                return ResourceManager.GetString("SelectOverpressureSystemElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Укажите элемент системы дымоудаления..
        /// </summary>
        internal static string SelectSmokeExhaustSystemElement {
            get {
                return ResourceManager.GetString("SelectSmokeExhaustSystemElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбранный элемент расчитываемой системы исчезнет после выбора нужной системы..
        /// </summary>
        internal static string SelectVentilationSystemForCalculation {
            get {
                return ResourceManager.GetString("SelectVentilationSystemForCalculation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Передаём данные на сервер….
        /// </summary>
        internal static string ServerSendingData {
            get {
                return ResourceManager.GetString("ServerSendingData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчет параметров системы дымоудаления завершен.
        /// </summary>
        internal static string SmokeExhaustSystemParamtersCalculationEnded {
            get {
                return ResourceManager.GetString("SmokeExhaustSystemParamtersCalculationEnded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбор системы для расчета.
        /// </summary>
        internal static string SystemSelectionForCalculationTitle {
            get {
                return ResourceManager.GetString("SystemSelectionForCalculationTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчёт завершён.
        /// </summary>
        internal static string VRFSystemCalculated {
            get {
                return ResourceManager.GetString("VRFSystemCalculated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Укажите элемент расчётной VRF-системы.
        /// </summary>
        internal static string VRFSystemSelection {
            get {
                return ResourceManager.GetString("VRFSystemSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбор VRF-системы.
        /// </summary>
        internal static string VRFSystemSelectionTitle {
            get {
                return ResourceManager.GetString("VRFSystemSelectionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Создание пространств завершено.
        /// </summary>
        internal static string WarningWindowSpaceCreationCompletedTitle {
            get {
                return ResourceManager.GetString("WarningWindowSpaceCreationCompletedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбиранные пространства объедены!.
        /// </summary>
        internal static string WarningWindowUnionSpacesCompleted {
            get {
                return ResourceManager.GetString("WarningWindowUnionSpacesCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Объединение пространств завершено.
        /// </summary>
        internal static string WarningWindowUnionSpacesCompletedTitle {
            get {
                return ResourceManager.GetString("WarningWindowUnionSpacesCompletedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Появиласть предупреждения.
        /// </summary>
        internal static string WarningWindowWarningsAppearedTitle {
            get {
                return ResourceManager.GetString("WarningWindowWarningsAppearedTitle", resourceCulture);
            }
        }
    }
}
