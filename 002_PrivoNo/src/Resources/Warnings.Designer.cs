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
    internal class Warnings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Warnings() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PrivoNo.Resources.Warnings", typeof(Warnings).Assembly);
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
        
        internal static string CannotFindAirTerminal {
            get {
                return ResourceManager.GetString("CannotFindAirTerminal", resourceCulture);
            }
        }
        
        internal static string CannotRecreateCross {
            get {
                return ResourceManager.GetString("CannotRecreateCross", resourceCulture);
            }
        }
        
        internal static string CannotRecreateElbow {
            get {
                return ResourceManager.GetString("CannotRecreateElbow", resourceCulture);
            }
        }
        
        internal static string CannotRecreateTap {
            get {
                return ResourceManager.GetString("CannotRecreateTap", resourceCulture);
            }
        }
        
        internal static string CannotRecreateTeeBranch {
            get {
                return ResourceManager.GetString("CannotRecreateTeeBranch", resourceCulture);
            }
        }
        
        internal static string CannotSetDamperType {
            get {
                return ResourceManager.GetString("CannotSetDamperType", resourceCulture);
            }
        }
        
        internal static string CannotSetElbowType {
            get {
                return ResourceManager.GetString("CannotSetElbowType", resourceCulture);
            }
        }
        
        internal static string CannotSetPipeType {
            get {
                return ResourceManager.GetString("CannotSetPipeType", resourceCulture);
            }
        }
        
        internal static string CannotSetRefnetType {
            get {
                return ResourceManager.GetString("CannotSetRefnetType", resourceCulture);
            }
        }
        
        internal static string CannotSetValveType {
            get {
                return ResourceManager.GetString("CannotSetValveType", resourceCulture);
            }
        }
        
        internal static string EquipmentPressureLossNotSet {
            get {
                return ResourceManager.GetString("EquipmentPressureLossNotSet", resourceCulture);
            }
        }
        
        internal static string OpeningDoesNotBelongToItsHost {
            get {
                return ResourceManager.GetString("OpeningDoesNotBelongToItsHost", resourceCulture);
            }
        }
        
        internal static string WarningsHeader {
            get {
                return ResourceManager.GetString("WarningsHeader", resourceCulture);
            }
        }
        
        internal static string WarningsTitle {
            get {
                return ResourceManager.GetString("WarningsTitle", resourceCulture);
            }
        }
    }
}
