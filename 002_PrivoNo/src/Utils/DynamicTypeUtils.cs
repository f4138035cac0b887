using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.Resources;

namespace PrivoNo.Utils
{
    // Класс, обертка для dynamic (до тех пор, пока это работает на внешний машинах
    // https://habr.com/ru/py/dynamic-b-c-50/
    // https://docs.microsoft.com/en-us/dotnet/api/system.dynamic.dynamicobject?view=netframework-4.7.1
    internal static class DynamicTypeUtils
    {
        /// <summary>
        ///  Проверка наличия свойства при десериализации настроек
        /// </summary>
        /// <param name="settings"> Настройки (текущие или стандартные) </param>
        /// <param name="propertyName"> Имя настройки </param>
        /// <returns> true - свойство найдено </returns>
        public static bool PropertyExists(dynamic settings, string propertyName)
        {
            // ContainsKey is bound at run time. The settings object must therefore expose it, as a
            // JObject or a dictionary does. Otherwise binding fails with a runtime binder
            // exception rather than returning false.
            return settings.ContainsKey(propertyName);
        }

        /// <summary>
        /// Проверка свойства и выброс исключения при неудачной проверке
        /// </summary>
        public static void CheckProperty(dynamic settings, string propertyName)
        {
            // Every typed getter calls this first, so a missing key gives a readable, named error
            // instead of a null or binder failure further down.
            if (!DynamicTypeUtils.PropertyExists(settings, propertyName))
                throw new Exception(string.Format(UnknownErrors.CannodReadAttribute, propertyName));
        }

        /// <summary>
        /// Получить свойство типа string
        /// </summary>
        /// <param name="settings"> Настройки (текущие или стандартные) </param>
        /// <param name="propertyName"> Имя настройки </param>
        /// <returns>Значение</returns>
        public static string GetStringProperty(dynamic settings, string propertyName)
        {
            CheckProperty(settings, propertyName);

            return settings[propertyName];
        }

        /// <summary>
        /// Получить свойство типа int
        /// </summary>
        /// <param name="settings"> Настройки (текущие или стандартные) </param>
        /// <param name="propertyName"> Имя настройки </param>
        /// <returns>Значение</returns>
        public static int GetIntProperty(dynamic settings, string propertyName)
        {
            CheckProperty(settings, propertyName);

            // Convert.ToInt32 rounds a fractional value to the nearest even whole number, so 2.5
            // becomes 2 and 3.5 becomes 4. A number outside the int range throws
            // OverflowException.
            return Convert.ToInt32(settings[propertyName]);
        }

        /// <summary>
        /// Получить свойство типа bool
        /// </summary>
        /// <param name="settings"> Настройки (текущие или стандартные) </param>
        /// <param name="propertyName"> Имя настройки </param>
        /// <returns>Значение</returns>
        public static bool GetBoolProperty(dynamic settings, string propertyName)
        {
            CheckProperty(settings, propertyName);

            return ScalarValueUtils.ConvertToBool(settings[propertyName]);
        }

        /// <summary>
        /// Получить свойство типа double
        /// </summary>
        /// <param name="settings"> Настройки (текущие или стандартные) </param>
        /// <param name="propertyName"> Имя настройки </param>
        /// <returns>Значение</returns>
        public static double GetDoubleProperty(dynamic settings, string propertyName)
        {
            CheckProperty(settings, propertyName);

            return ScalarValueUtils.ConvertToDouble(settings[propertyName]);
        }

        /// <summary>
        /// Получить размер свойства типа array
        /// </summary>
        /// <param name="settings"> Настройки (текущие или стандартные) </param>
        /// <param name="propertyName"> Имя настройки </param>
        /// <returns>Размер массива</returns>
        public static int GetArrayPropertySize(dynamic settings, string propertyName)
        {
            CheckProperty(settings, propertyName);

            // Count is resolved dynamically, so the value must be a collection such as a JArray.
            // For an empty array this returns 0.
            return Convert.ToInt32(settings[propertyName].Count);
        }
        /// <summary>
        /// Reads the duct size from a dynamic object with a numeric DimensionsType field. Round
        /// sizes use DiameterNominal and DiameterInternal, and rectangular sizes use Width and
        /// Height. The third size argument is always passed as 0.
        /// </summary>
        public static DimensionsStructure GetDimensionsProperty(dynamic dimensions)
        {
            // The cast is an explicit numeric conversion, so an integer that matches no enum
            // member still gets through here. It then reaches the default branch and throws.
            DimensionsType dimensionsType = (DimensionsType)dimensions.DimensionsType;
            switch (dimensionsType)
            {
                case DimensionsType.ROUND:
                    // Assigning the dynamic member to a double converts it at run time. A missing
                    // or non-numeric member fails here.
                    double diameterNominal = dimensions.DiameterNominal;
                    double diameterInternal = dimensions.DiameterInternal;
                    return DimensionsStructure.CreateDimensionsStructure(dimensionsType, diameterNominal, diameterInternal, 0);
                case DimensionsType.RECTANGULAR:
                    double width = dimensions.Width;
                    double height = dimensions.Height;
                    return DimensionsStructure.CreateDimensionsStructure(dimensionsType, width, height, 0);
                default:
                    throw new Exception(string.Format(UnknownErrors.UnsupportedTypeOfDimensionsStructure));
            }
        }

        /// <summary>
        /// Преобразование JArray в List<int>
        /// </summary>
        /// <param name="array"> Массив JSON </param>
        /// <returns>Список int</returns>
        public static List<int> ReadArray(Newtonsoft.Json.Linq.JArray array)
        {
            List<int> result = new List<int>();
            foreach (JToken token in array)
            {
                // The explicit JToken-to-int conversion throws when an element is not numeric, and
                // a null element also causes a throw. An empty array yields an empty list.
                result.Add((int)token);
            }

            return result;
        }

    }
}
