namespace PrivoNo.Resources {
    /// <summary>
    ///   Класс ресурса со строгим типом для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Labels {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Labels() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PrivoNo.Resources.Labels", typeof(Labels).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Переопределяет свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгим типом.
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
 
        internal static string AllTypes {
            get {
                return ResourceManager.GetString("AllTypes", resourceCulture);
            }
        }
        
        internal static string HydraulicSettingsMaxDiameter {
            get {
                return ResourceManager.GetString("HydraulicSettingsMaxDiameter", resourceCulture);
            }
        }
        
        internal static string HydraulicSettingsMaxSpecificPressureDrop {
            get {
                return ResourceManager.GetString("HydraulicSettingsMaxSpecificPressureDrop", resourceCulture);
            }
        }
        
        internal static string HydraulicSettingsMaxVelocity {
            get {
                return ResourceManager.GetString("HydraulicSettingsMaxVelocity", resourceCulture);
            }
        }
        
        internal static string HydraulicSettingsPipeType {
            get {
                return ResourceManager.GetString("HydraulicSettingsPipeType", resourceCulture);
            }
        }
        
        internal static string HydraulicSystemEditSettingsTitle {
            get {
                return ResourceManager.GetString("HydraulicSystemEditSettingsTitle", resourceCulture);
            }
        }
        
        internal static string HydraulicSystemsCalculationSettings {
            get {
                return ResourceManager.GetString("HydraulicSystemsCalculationSettings", resourceCulture);
            }
        }
        
        internal static string TevmoShaftsSummerTempTitle {
            get {
                return ResourceManager.GetString("TevmoShaftsSummerTempTitle", resourceCulture);
            }
        }
        
        internal static string TevmoShaftsTempTitle {
            get {
                return ResourceManager.GetString("TevmoShaftsTempTitle", resourceCulture);
            }
        }
        
        internal static string TevmoShaftsWinterTempTitle {
            get {
                return ResourceManager.GetString("TevmoShaftsWinterTempTitle", resourceCulture);
            }
        }
        
        internal static string VRFCoolingTitle {
            get {
                return ResourceManager.GetString("VRFCoolingTitle", resourceCulture);
            }
        }
        
        internal static string VRFDryBulbTitle {
            get {
                return ResourceManager.GetString("VRFDryBulbTitle", resourceCulture);
            }
        }
        
        internal static string VRFHeatingTitle {
            get {
                return ResourceManager.GetString("VRFHeatingTitle", resourceCulture);
            }
        }
        
        internal static string VRFHumidityTitle {
            get {
                return ResourceManager.GetString("VRFHumidityTitle", resourceCulture);
            }
        }
        
        internal static string VRFInsideRoomTitle {
            get {
                return ResourceManager.GetString("VRFInsideRoomTitle", resourceCulture);
            }
        }
        
        internal static string VRFOutsideRoomTitle {
            get {
                return ResourceManager.GetString("VRFOutsideRoomTitle", resourceCulture);
            }
        }
        
        internal static string VRFSettingsWindow {
            get {
                return ResourceManager.GetString("VRFSettingsWindow", resourceCulture);
            }
        }
        
        internal static string VRFWetBulbTitle {
            get {
                return ResourceManager.GetString("VRFWetBulbTitle", resourceCulture);
            }
        }
        
        internal static string WindowAddButton {
            get {
                return ResourceManager.GetString("WindowAddButton", resourceCulture);
            }
        }
        
        internal static string WindowAllButton {
            get {
                return ResourceManager.GetString("WindowAllButton", resourceCulture);
            }
        }
        
        internal static string WindowCancelButton {
            get {
                return ResourceManager.GetString("WindowCancelButton", resourceCulture);
            }
        }
        
        internal static string WindowCloseButton {
            get {
                return ResourceManager.GetString("WindowCloseButton", resourceCulture);
            }
        }
        
        internal static string WindowContinueButton {
            get {
                return ResourceManager.GetString("WindowContinueButton", resourceCulture);
            }
        }
        
        internal static string WindowDeleteButton {
            get {
                return ResourceManager.GetString("WindowDeleteButton", resourceCulture);
            }
        }
        
        internal static string WindowEditButton {
            get {
                return ResourceManager.GetString("WindowEditButton", resourceCulture);
            }
        }
        
        internal static string WindowNoOneButton {
            get {
                return ResourceManager.GetString("WindowNoOneButton", resourceCulture);
            }
        }
    }
}
