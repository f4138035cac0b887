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
    internal class KnownErrors {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal KnownErrors() {
        }
        
        /// <summary>
        ///   Возврат кэшированного экземпляра ResourceManager, использованного этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PrivoNo.Resources.KnownErrors", typeof(KnownErrors).Assembly);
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
        ///   Ищет локализованную строку, похожую на У воздухораспределителя (ID {0}) не задан расход воздуха..
        /// </summary>
        internal static string AirTerminalDoesNotContainVolumeFlow {
            get {
                return ResourceManager.GetString("AirTerminalDoesNotContainVolumeFlow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось определить форму сечения элемента (ID {0})..
        /// </summary>
        internal static string CannotSpecifyShapeOfSectionOfElement {
            get {
                return ResourceManager.GetString("CannotSpecifyShapeOfSectionOfElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось определить воздуховоды, к которым присоединена врезка (ID {0})..
        /// </summary>
        internal static string CannotSpecifyTapsDucts {
            get {
                return ResourceManager.GetString("CannotSpecifyTapsDucts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось обойти обратную систему. Проверьте, что все её элементы соединены..
        /// </summary>
        internal static string CannotTraverseReturnSystem {
            get {
                return ResourceManager.GetString("CannotTraverseReturnSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось обойти подающую систему. Проверьте, что все её элементы соединены..
        /// </summary>
        internal static string CannotTraverseSupplySystem {
            get {
                return ResourceManager.GetString("CannotTraverseSupplySystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не заданы общие параметры VRF-систем..
        /// </summary>
        internal static string CommonVRFParamsNotSet {
            get {
                return ResourceManager.GetString("CommonVRFParamsNotSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отвод (ID {0}) присоединён неправильно: свободным может быть не более одного его конца..
        /// </summary>
        internal static string ElbowHasBeenWrongConnected {
            get {
                return ResourceManager.GetString("ElbowHasBeenWrongConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на У отвода (ID {0}) меньше двух соединителей..
        /// </summary>
        internal static string ElbowHasLessThanTwoConnectors {
            get {
                return ResourceManager.GetString("ElbowHasLessThanTwoConnectors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на У отвода (ID {0}) больше двух соединителей..
        /// </summary>
        internal static string ElbowHasMoreThanTwoConnectors {
            get {
                return ResourceManager.GetString("ElbowHasMoreThanTwoConnectors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отвод (ID {0}) неправильно соединён с воздуховодами (ID {1}, ID {2})..
        /// </summary>
        internal static string ElbowHasWrongConnections {
            get {
                return ResourceManager.GetString("ElbowHasWrongConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отвод (ID {0}) соединён неправильно..
        /// </summary>
        internal static string ElbowHasWrongConnectionsNoExplanation {
            get {
                return ResourceManager.GetString("ElbowHasWrongConnectionsNoExplanation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Элемент (ID {0}) не содержит параметр &quot;{1}&quot;..
        /// </summary>
        internal static string ElementDoesNotContainParameter {
            get {
                return ResourceManager.GetString("ElementDoesNotContainParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на У элемента (ID {0}) соединитель неподдерживаемой формы..
        /// </summary>
        internal static string ElementHasNotSupportedConnectorShape {
            get {
                return ResourceManager.GetString("ElementHasNotSupportedConnectorShape", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на У основного оборудования (ID {0}) системы &quot;{1}&quot; есть неподключённые соединители..
        /// </summary>
        internal static string EngineeringSystemBaseEquipmentOpenedConnectors {
            get {
                return ResourceManager.GetString("EngineeringSystemBaseEquipmentOpenedConnectors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка.
        /// </summary>
        internal static string ErrorOccuredTitle {
            get {
                return ResourceManager.GetString("ErrorOccuredTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Идентификаторы расчёта системы дымоудаления и системы компенсации не совпадают..
        /// </summary>
        internal static string IDsOfSmokeExhaustAndCompensationCalculationAreNotTheSame {
            get {
                return ResourceManager.GetString("IDsOfSmokeExhaustAndCompensationCalculationAreNotTheSame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите системы дымоудаления и компенсации, рассчитанные вместе..
        /// </summary>
        internal static string IDsOfSmokeExhaustAndCompensationCalculationAreNotTheSameExplanation {
            get {
                return ResourceManager.GetString("IDsOfSmokeExhaustAndCompensationCalculationAreNotTheSameExplanation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось определить материал сегмента трубопровода &quot;{0}&quot;. Использовано значение по умолчанию..
        /// </summary>
        internal static string MaterialHaveNotBeenParsed {
            get {
                return ResourceManager.GetString("MaterialHaveNotBeenParsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для воздуховода (ID {0}) не указан тип изоляции..
        /// </summary>
        internal static string NoIsolationTypeSpecifiedForDuct {
            get {
                return ResourceManager.GetString("NoIsolationTypeSpecifiedForDuct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Среди выбранных систем нет вытяжной. Доступные типы систем: {0}..
        /// </summary>
        internal static string NoReturnSystemAmongAvailableSystemTypes {
            get {
                return ResourceManager.GetString("NoReturnSystemAmongAvailableSystemTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Среди выбранных систем нет приточной. Доступные типы систем: {0}..
        /// </summary>
        internal static string NoSupplySystemAmongAvailableSystemTypes {
            get {
                return ResourceManager.GetString("NoSupplySystemAmongAvailableSystemTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для фитинга (ID {0}) не указан типоразмер..
        /// </summary>
        internal static string NoTypeSpecifiedForFitting {
            get {
                return ResourceManager.GetString("NoTypeSpecifiedForFitting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметр &quot;{0}&quot; отсутствует у элемента (ID {1})..
        /// </summary>
        internal static string ParameterDoesntExistInElement {
            get {
                return ResourceManager.GetString("ParameterDoesntExistInElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Значение параметра равно нулю..
        /// </summary>
        internal static string ParameterEqualsZero {
            get {
                return ResourceManager.GetString("ParameterEqualsZero", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на У участка (ID {0}) {1} основных соединений вместо двух. Присоединённые элементы: {2}..
        /// </summary>
        internal static string PipeHasMoreThanTwoMainConnections {
            get {
                return ResourceManager.GetString("PipeHasMoreThanTwoMainConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В проекте нет рассчитанных систем..
        /// </summary>
        internal static string ProjectDoesntContainCalculatedSystems {
            get {
                return ResourceManager.GetString("ProjectDoesntContainCalculatedSystems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Шероховатость трубопровода должна быть больше нуля..
        /// </summary>
        internal static string RoughnessMustBeMoreThanZero {
            get {
                return ResourceManager.GetString("RoughnessMustBeMoreThanZero", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбранный элемент не принадлежит VRF-системе..
        /// </summary>
        internal static string SelectedElementNotInVRFSystem {
            get {
                return ResourceManager.GetString("SelectedElementNotInVRFSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на У системы не задан параметр &quot;{0}&quot;..
        /// </summary>
        internal static string SystemDoesNotContainParameter {
            get {
                return ResourceManager.GetString("SystemDoesNotContainParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбрана система неверного типа: ожидался {0}, выбран {1}..
        /// </summary>
        internal static string SystemWithWrongTypeSelected {
            get {
                return ResourceManager.GetString("SystemWithWrongTypeSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Врезка (ID {0}) неправильно соединена с воздуховодами (ID {1}, ID {2})..
        /// </summary>
        internal static string TapHasWrongConnections {
            get {
                return ResourceManager.GetString("TapHasWrongConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тройник (ID {0}) присоединён неправильно: свободным может быть не более одного его конца..
        /// </summary>
        internal static string TBranchHasBeenWrongConnected {
            get {
                return ResourceManager.GetString("TBranchHasBeenWrongConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на У тройника (ID {0}) меньше трёх соединителей..
        /// </summary>
        internal static string TBranchHasLessThanThreeConnectors {
            get {
                return ResourceManager.GetString("TBranchHasLessThanThreeConnectors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на У тройника (ID {0}) больше трёх соединителей..
        /// </summary>
        internal static string TBranchHasMoreThatThreeConnectors {
            get {
                return ResourceManager.GetString("TBranchHasMoreThatThreeConnectors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тройник (ID {0}) неправильно соединён с воздуховодами (ID {1}, ID {2}, ID {3})..
        /// </summary>
        internal static string TBranchHasWrongConnections {
            get {
                return ResourceManager.GetString("TBranchHasWrongConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тройник (ID {0}) соединён неправильно..
        /// </summary>
        internal static string TBranchHasWrongConnectionsWithNoExplanation {
            get {
                return ResourceManager.GetString("TBranchHasWrongConnectionsWithNoExplanation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Переход (ID {0}) присоединён неправильно: свободным может быть не более одного его конца..
        /// </summary>
        internal static string TransitionHasBeenWrongConnected {
            get {
                return ResourceManager.GetString("TransitionHasBeenWrongConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на У перехода (ID {0}) меньше двух соединителей..
        /// </summary>
        internal static string TransitionHasLessThanTwoConnectors {
            get {
                return ResourceManager.GetString("TransitionHasLessThanTwoConnectors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на У перехода (ID {0}) больше двух соединителей..
        /// </summary>
        internal static string TransitionHasMoreThanTwoConnectors {
            get {
                return ResourceManager.GetString("TransitionHasMoreThanTwoConnectors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Переход (ID {0}) соединён неправильно..
        /// </summary>
        internal static string TransitionHasWrongConnections {
            get {
                return ResourceManager.GetString("TransitionHasWrongConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Элемент (ID {0}) не является воздухораспределителем или клапаном дымоудаления..
        /// </summary>
        internal static string UnknownAirTerminal {
            get {
                return ResourceManager.GetString("UnknownAirTerminal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выбрано основное оборудование VRF-системы..
        /// </summary>
        internal static string VRFSystemBaseEquipmentNotSelected {
            get {
                return ResourceManager.GetString("VRFSystemBaseEquipmentNotSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В VRF-системе есть открытые концы трубопроводов..
        /// </summary>
        internal static string VRFSystemHasOpenedEnds {
            get {
                return ResourceManager.GetString("VRFSystemHasOpenedEnds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на VRF-система не рассчитана..
        /// </summary>
        internal static string VRFSystemIsNotCalculated {
            get {
                return ResourceManager.GetString("VRFSystemIsNotCalculated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Внутренний блок (ID {0}) подключён к наружному блоку без рефнета..
        /// </summary>
        internal static string VRFSystemWrongUnitsConnection {
            get {
                return ResourceManager.GetString("VRFSystemWrongUnitsConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Элемент (ID {0}) не может быть концевым элементом системы..
        /// </summary>
        internal static string WrongTerminalElement {
            get {
                return ResourceManager.GetString("WrongTerminalElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Крестовина (ID {0}) присоединена неправильно: свободным может быть не более одного её конца..
        /// </summary>
        internal static string XBranchHasBeenWrongConnected {
            get {
                return ResourceManager.GetString("XBranchHasBeenWrongConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на У крестовины (ID {0}) меньше четырёх соединителей..
        /// </summary>
        internal static string XBranchHasLessThanFourConnectors {
            get {
                return ResourceManager.GetString("XBranchHasLessThanFourConnectors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на У крестовины (ID {0}) больше четырёх соединителей..
        /// </summary>
        internal static string XBranchHasMoreThanFourConnectors {
            get {
                return ResourceManager.GetString("XBranchHasMoreThanFourConnectors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Крестовина (ID {0}) неправильно соединена с воздуховодами (ID {1}, ID {2}, ID {3}, ID {4})..
        /// </summary>
        internal static string XBranchHasWrongConnections {
            get {
                return ResourceManager.GetString("XBranchHasWrongConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Крестовина (ID {0}) соединена неправильно..
        /// </summary>
        internal static string XBranchHasWrongConnectionsNoExplanation {
            get {
                return ResourceManager.GetString("XBranchHasWrongConnectionsNoExplanation", resourceCulture);
            }
        }
    }
}
