namespace PrivoNo.Resources {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс был автоматически создан средством StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX, а затем перезапустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class UnknownErrors {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal UnknownErrors() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PrivoNo.Resources.UnknownErrors", typeof(UnknownErrors).Assembly);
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
        
        internal static string ApplicationIsNotInitialized {
            get {
                return ResourceManager.GetString("ApplicationIsNotInitialized", resourceCulture);
            }
        }
        
        internal static string CannodReadAttribute {
            get {
                return ResourceManager.GetString("CannodReadAttribute", resourceCulture);
            }
        }
        
        internal static string CannotCompareDimensions {
            get {
                return ResourceManager.GetString("CannotCompareDimensions", resourceCulture);
            }
        }
        
        internal static string CannotCreateDimensionsOfSpecifiedType {
            get {
                return ResourceManager.GetString("CannotCreateDimensionsOfSpecifiedType", resourceCulture);
            }
        }
        
        internal static string CannotLoadFamilyIntoDocument {
            get {
                return ResourceManager.GetString("CannotLoadFamilyIntoDocument", resourceCulture);
            }
        }
        
        internal static string CouldNotSaveDataOnServer {
            get {
                return ResourceManager.GetString("CouldNotSaveDataOnServer", resourceCulture);
            }
        }
        
        internal static string EmptyFamilySymbol {
            get {
                return ResourceManager.GetString("EmptyFamilySymbol", resourceCulture);
            }
        }
        
        internal static string InvalidParameterValue {
            get {
                return ResourceManager.GetString("InvalidParameterValue", resourceCulture);
            }
        }
        
        internal static string MenuAllreadyBeenCreated {
            get {
                return ResourceManager.GetString("MenuAllreadyBeenCreated", resourceCulture);
            }
        }
        
        internal static string NoFamilyFileFound {
            get {
                return ResourceManager.GetString("NoFamilyFileFound", resourceCulture);
            }
        }
        
        internal static string NoSharedParametersFileFoud {
            get {
                return ResourceManager.GetString("NoSharedParametersFileFoud", resourceCulture);
            }
        }
        
        internal static string NoSuchEquipmentType {
            get {
                return ResourceManager.GetString("NoSuchEquipmentType", resourceCulture);
            }
        }
        
        internal static string NoTypeInFamilyFile {
            get {
                return ResourceManager.GetString("NoTypeInFamilyFile", resourceCulture);
            }
        }
        
        internal static string SharedParametersFileDoesNotContainParameter {
            get {
                return ResourceManager.GetString("SharedParametersFileDoesNotContainParameter", resourceCulture);
            }
        }
        
        internal static string UnknownErrorOccuredHeader {
            get {
                return ResourceManager.GetString("UnknownErrorOccuredHeader", resourceCulture);
            }
        }
        
        internal static string UnknownErrorOccuredText {
            get {
                return ResourceManager.GetString("UnknownErrorOccuredText", resourceCulture);
            }
        }
        
        internal static string UnknownErrorOccuredTitle {
            get {
                return ResourceManager.GetString("UnknownErrorOccuredTitle", resourceCulture);
            }
        }
        
        internal static string UnsupportedTypeOfDimensionsStructure {
            get {
                return ResourceManager.GetString("UnsupportedTypeOfDimensionsStructure", resourceCulture);
            }
        }
        
        internal static string VRFSystemCalculationError {
            get {
                return ResourceManager.GetString("VRFSystemCalculationError", resourceCulture);
            }
        }
    }
}
