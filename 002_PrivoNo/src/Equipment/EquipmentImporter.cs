using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Newtonsoft.Json.Linq;
using Serilog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml;
using PrivoNo.DB;
using PrivoNo.Interface;
using PrivoNo.Interface.Forms;
using PrivoNo.Library.Exceptions;
using PrivoNo.Parameters;
using PrivoNo.Resources;
using PrivoNo.Settings;
using PrivoNo.Utils;

namespace PrivoNo.Equipment
{
    /// <summary>
    /// Класс осуществляет обработку полученных данных об оборудовании и создает необходимые семейства
    /// </summary>
    class EquipmentImporter
    {
        Dictionary<string, XYZ> _RoomsLocationByGuid = new Dictionary<string, XYZ>();

        /// <summary>
        /// Преобразует сообщение о обработке в объект EquipmentImporterData
        /// </summary>
        /// <param name="pathToFile">Полный путь к файлу-сообщению</param>
        /// <returns>Объект EquipmentImporterData, содержащий данные об оборудовании</returns>
        public EquipmentImporterData ParseEquipmentData(string pathToFile)
        {
            var eqData = new EquipmentImporterData();

            var doc = new System.Xml.XmlDocument();
            doc.Load(pathToFile);
            var root = doc.DocumentElement;

            foreach (XmlNode eqDESC in root.SelectNodes("Equipment"))
            {
                // The fields are read by child position, not by name, so the XML must keep this
                // order: type, subtype, name, types flag, company id. If there are several
                // Equipment nodes, the last one wins.
                eqData.Type = eqDESC.ChildNodes[0].InnerText;
                eqData.Subtype = eqDESC.ChildNodes[1].InnerText;
                eqData.Name = eqDESC.ChildNodes[2].InnerText;
                var typesFlag = int.Parse(eqDESC.ChildNodes[3].InnerText);
                // Only the value 1 means the family comes with its own list of types. A value that
                // is not a number throws here.
                eqData.FamilyWithTypes = (typesFlag == 1) ? true : false;
                eqData.Companyid = eqDESC.ChildNodes[4].InnerText;
            }

            foreach (XmlNode eqPAR in root.SelectNodes("Parameters"))
            {
                foreach (XmlNode par in eqPAR.ChildNodes)
                {
                    var paramName = par.ChildNodes[0].InnerText;
                    CloudParameterTypes paramType;
                    // An unknown type string leaves paramType at the enum's default value, because
                    // the result of TryParse is ignored.
                    Enum.TryParse<CloudParameterTypes>(par.ChildNodes[1].InnerText, out paramType);
                    var paramValue = par.ChildNodes[2].InnerText;
                    var paramIsFormula = (par.ChildNodes[3].InnerText == "1") ? true : false;
                    var paramCloudParams = CloudParametersDictionary.GetCloudParameterEnumByString(par.ChildNodes[4].InnerText);

                    CloudParameterData cloudPar = new CloudParameterData(paramName, paramType, paramValue,
                                                                        paramIsFormula, paramCloudParams);

                    // Every parameter from the XML is stored as an instance parameter, whatever
                    // its kind.
                    eqData.InstanceParameters.Add(CloudParameterUtils.CreateParameter(cloudPar));
                }
            }


            return eqData;
        }

        /// <summary>
        /// Парсинг данных об экземпляре оборудования
        /// </summary>
        /// <param name="equipmentInstance">Объект JObject</param>
        /// <returns>Упорядоченные данные об экземпляре оборудования</returns>
        public EquipmentImporterData ParseEquipmentInstanceData(JObject equipmentInstance)
        {
            var eqData = new EquipmentImporterData();

            eqData.Name = equipmentInstance["model"].ToString();

            // "spaceId" takes priority over "spaceUniqueId". If neither key is present, this line
            // throws.
            eqData.SpaceUniqueId = (equipmentInstance.ContainsKey("spaceId"))
                ? equipmentInstance["spaceId"].ToString()
                : equipmentInstance["spaceUniqueId"].ToString();

            eqData.MarginFloor = (equipmentInstance.ContainsKey("marginFloor"))
                ? (double)equipmentInstance["marginFloor"]
                : 0;

            // Point placement needs both rotation and location. Without them the instance is
            // placed around a room and must carry "count".
            if (equipmentInstance["rotation"] != null && equipmentInstance["location"] != null)
            {
                eqData.Rotation = (double)equipmentInstance["rotation"];

                // Coordinates arrive in metres and are converted to internal units. Values are
                // read as JSON writes them, whatever the current culture.
                var x = UnitUtils.ConvertToInternalUnits(
                    (double)equipmentInstance["location"]["x"], UnitTypeId.Meters);
                var y = UnitUtils.ConvertToInternalUnits(
                    (double)equipmentInstance["location"]["y"], UnitTypeId.Meters);
                var z = UnitUtils.ConvertToInternalUnits(
                    (double)equipmentInstance["location"]["z"], UnitTypeId.Meters);

                eqData.Location = new XYZ(x, y, z);
            }
            else
            {
                eqData.Count = (int)equipmentInstance["count"];
            }

            var parameters = GetParameters(equipmentInstance["parameters"]);

            eqData.InstanceParameters.AddRange(parameters);

            return eqData;
        }

        /// <summary>
        /// Парсинг общих данных об оборудовании
        /// </summary>
        /// <param name="equipmentObject">Объект JObject</param>
        /// <returns>Упорядоченные данные об оборудовании</returns>
        public EquipmentImporterData ParseEquipmentCommonData(JObject equipmentObject)
        {
            var eqData = new EquipmentImporterData
            {
                Type = equipmentObject["series"].ToString(),
                Subtype = equipmentObject["subseries"].ToString(),
                Companyid = equipmentObject["cid"].ToString(),
                FamilyWithTypes = bool.Parse(equipmentObject["familyWithDefinedTypes"].ToString()),
            };

            var parameters = GetParameters(equipmentObject["commonParameters"]);

            eqData.FamilyParameters.AddRange(parameters);

            return eqData;
        }

        /// <summary>
        /// Обработка json-части параметров оборудования
        /// </summary>
        /// <param name="elementParameters">Массив стандартных параметров</param>
        /// <returns>Массив объектов CloudParameter</returns>
        public List<CloudParameter> GetParameters(dynamic elementParameters)
        {
            List<CloudParameter> parameters = new List<CloudParameter>();

            foreach (JObject parameterObject in elementParameters)
            {
                var paramName = "";
                var paramValue = "";
                bool paramIsFormula = false;
                CloudParameterTypes paramType = CloudParameterTypes.text;


                CloudParameters cloudParam = CloudParameters.HCP_NONE;

                /*
                 * Цикл перебора массива параметров
                 * Присвоение в параметрам из массива
                 * значений из объекта
                 */

                paramValue = parameterObject["value"].ToString();

                // Every key except "value" is optional. Missing keys keep the defaults: an empty
                // name, the text type, no formula and HCP_NONE.
                if (parameterObject.ContainsKey("code"))
                {
                    cloudParam = CloudParametersDictionary.GetCloudParameterEnumByString(
                        parameterObject["code"].ToString());
                }

                if (parameterObject.ContainsKey("name"))
                {
                    paramName = parameterObject["name"].ToString();
                    // "type" is read only when "name" is present. It must exist at that point, or
                    // this line throws.
                    Enum.TryParse<CloudParameterTypes>(parameterObject["type"].ToString(), out paramType);
                }

                if (parameterObject.ContainsKey("isformula"))
                {
                    paramIsFormula = (parameterObject["isformula"].ToString() == "1") ? true : false;
                }

                /*
                 * Создается объект класса CloudParameterData,
                 * в котором есть параметры имя, тип, значение, формула,
                 * перечисление параметра из класса CloudParameters,
                 * затем будет создан и прикреплен параметр
                 */
                CloudParameterData cData = new CloudParameterData(paramName, paramType,
                                                                  paramValue, paramIsFormula,
                                                                  cloudParam);

                /*
                 * Создание и прикрепление параметра
                 * в классе CloudParameterUtils
                 */

                parameters.Add(CloudParameterUtils.CreateParameter(cData));
            }

            return parameters;
        }

        /// <summary>
        /// Загружает семейство из файла
        /// </summary>
        /// <param name="revit">Объект UIApplication для работы с API Revit</param>
        /// <param name="xmlData">XML описание семейства</param>
        /// <param name="rawModelFile">Бинарный файл семейства</param>
        public void Import(UIApplication revit, string xmlData, string rawModelFile)
        {
            /*
             * Задание путей до временных файлов
             * модели оборудования, информации об оборудовании
             * и информации об пакета оборудования
             */

            /*
             * Проверяем наличи временной директории
             * при необходимости создаем
             */
            var tmpPath = Path.Combine(RuntimeSettings.GetExecutingDirectory(), @"Files\Tmp");

            // The folder sits beside the executing files and is reused by every import.
            if (!Directory.Exists(tmpPath))
                Directory.CreateDirectory(tmpPath);

            /*
             * Путь к временному файлу семейства
             */
            var tmpModelPath = Path.Combine(tmpPath, "talrato.rfa");

            /*
             * Путь к временному файлу xml описания семейства
             */
            var tmpEquipFilePath = Path.Combine(tmpPath, "talrato.xml");

            /*
             * Получаем текущий документ
             */
            var doc = revit.ActiveUIDocument.Document;

            /*
             * Удаление из временой папки всех файлов 
             */
            DirectoryInfo di = new DirectoryInfo(tmpPath);

            // Files left over from an earlier run are cleared, so the family path below is not
            // taken from a stale file.
            foreach (FileInfo file in di.GetFiles())
            {
                file.Delete();
            }

            byte[] bytes = Convert.FromBase64String(rawModelFile);

            /*
             * Запись семейства оборудования
             * во временную папку
             */
            File.WriteAllBytes(tmpModelPath, bytes);

            /*
             * Запись xml описания семейства
             * во временную папку
             */
            File.WriteAllText(tmpEquipFilePath, xmlData);


            /*
             * Вызов функции в которой обрабатывается xml файл с описанием семейства
             * списка параметров и прочей информации
             */
            var eqData = ParseEquipmentData(tmpEquipFilePath);

            /*
             * Открытие файла семейства, которое потом будет редактировать
             */
            var eqDoc = revit.Application.OpenDocumentFile(tmpModelPath);

            try
            {
                /*
                 * Обработки и создания параметров семейства
                 */
                using (Transaction t = new Transaction(eqDoc, "Importing family from catalog-service.example."))
                {
                    t.Start();

                    /*
                     * Получение списка типов у семейсва
                     * если семейсво выбрано со списком типов,
                     * то в списке типов идет поиск по имени типа в параметре device_type
                     * если семейство без списка типов,
                     * то переименовываем связанный с семейством тип
                     * в какое значение указано в device_type
                     */
                    var familyManager = eqDoc.FamilyManager;

                    if (eqData.FamilyWithTypes)
                    {
                        var find = false;
                        // When the named type is already current, the loop simply stops. When it
                        // is not current, the type is switched first. If no type matches, the
                        // family edit is rolled back.
                        foreach (FamilyType fType in familyManager.Types)
                        {
                            if (fType.Name == eqData.Name && familyManager.CurrentType != fType)
                            {
                                /*
                                 * Если найден тип в спсике, но он не является текущим,
                                 * то присваиваем семейству этот тип
                                 * и пропускаем дальнейшие действия по работе со списком типов
                                 */
                                familyManager.CurrentType = fType;
                                find = true;
                                break;
                            }
                            else if (fType.Name == eqData.Name && familyManager.CurrentType == fType)
                            {
                                /*
                                 * Если найден тип в спсике, а семейство уже его имеет как тип
                                 * то пропускаем дальнейшие действия по работе со списком типов
                                 */
                                find = true;
                                break;
                            }
                        }

                        if (!find)
                        {
                            t.RollBack();
                            throw new Exception(string.Format(UnknownErrors.NoTypeInFamilyFile, eqData.Name));
                        }
                    }
                    else
                    {
                        // For a family without a type list, an existing type with the model's name
                        // is selected first. Renaming is the fallback when none exists.
                        if (familyManager.CurrentType.Name != eqData.Name)
                        {
                            var typeFinded = false;
                            foreach (var fmType in familyManager.Types)
                            {
                                var type = fmType as FamilyType;

                                if (type.Name == eqData.Name)
                                {
                                    familyManager.CurrentType = type;
                                    typeFinded = true;

                                    break;
                                }
                            }

                            if (!typeFinded)
                            {
                                familyManager.RenameCurrentType(eqData.Name);
                            }
                        }
                    }

                    /*
                     * Перебор параметров из массива объекта eqData
                     *  в которые входят параметры из файла xml
                     *  для присоединения параметров к семейству открытого из файла
                     */
                    foreach (CloudParameter parameter in eqData.InstanceParameters)
                    {
                        parameter.AttachToFamilyManager(familyManager);
                    }

                    /*
                     * Присоединяем параметр ID компании к семейству
                     */
                    DictCloudParameter companyIdParameter = CloudParametersDictionary.Instance[CloudParameters.HCP_COMPANYID];
                    // The company id must parse as an int, otherwise the transaction fails. This
                    // attaches through the shared dictionary entry, so the value stays on that
                    // entry afterwards.
                    companyIdParameter.Value.AsInt = int.Parse(eqData.Companyid);
                    companyIdParameter.AttachToFamilyManager(familyManager);


                    // The family is regenerated before commit so that formulas and values settle
                    // before the family is loaded.
                    eqDoc.Regenerate();
                    t.Commit();
                }

                /*
                 * Определение пути сохранения семейства 
                 * для дальнейшей загрузки
                 */
                var familyName = eqData.Type;
                // The family name is the type, followed by the subtype when one is given. The same
                // name is used for the saved file and for the symbol lookup.
                if (eqData.Subtype != "")
                {
                    familyName += $" {eqData.Subtype}";
                }

                var loadedFamilyPath = GetFamilyFilePath(tmpPath, familyName);

                /*
                 * Загрузка семейства в текущий документ
                 */
                var loadedFamily = FamilyUtils.LoadFamilyToDoc(eqDoc, loadedFamilyPath, doc, true);

                if (loadedFamily == null)
                    throw new Exception(UnknownErrors.CannotLoadFamilyIntoDocument);



                /*
                 * Получение типа семейства (FamilySymbol)
                 */
                FamilySymbol symbol = FamilyUtils.GetSymbol(doc, familyName, eqData.Name);

                if (symbol == null)
                    throw new Exception(UnknownErrors.EmptyFamilySymbol);


                /*
                 * Размещения оборудования по точке в текущем документе
                 *  Если была выбрана отмена размещения, то игнорируется 
                 *  при необхоимости удаление временных файлов
                 */
                try
                {
                    // If the user cancels placement, it is treated as a normal end. The family
                    // stays loaded.
                    revit.ActiveUIDocument.PromptForFamilyInstancePlacement(symbol);
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException ex)
                {
                    // Игноринг отмены размещения
                }

                /*
                 * Обновляет вид проекта
                 */
                revit.ActiveUIDocument.RefreshActiveView();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                /*
                 * Закрытие документа семейства
                 */
                try
                {
                    // Errors from closing are ignored so the temporary files are still removed.
                    eqDoc.Close();
                }
                catch
                {
                }

                /*
                 * При необходимости удаление временных файлов
                 */
                foreach (FileInfo file in di.GetFiles())
                {
                    file.Delete();
                }

            }

            // Удаление временных файлов
            foreach (FileInfo file in di.GetFiles())
            {
                file.Delete();
            }
        }


        /// <summary>
        /// Загружает семейство из json
        /// </summary>
        /// <param name="revit">Объект UIApplication для работы с API Revit</param>
        /// <param name="json">Пакет с оборудованием</param>
        public void Import(UIApplication revit, dynamic json)
        {
            // Packages may put the blocks under either "equipment" or "result". "equipment" is
            // used when it is present.
            dynamic equipmentPackage = json.equipment == null ? json.result : json.equipment;

            int cnt = EquipmentCount(equipmentPackage);

            // The progress total is doubled because each instance steps the bar once when its type
            // is prepared and once when it is placed.
            ProgressBar.Instance.Start(cnt * 2, Messages.EquipmentImport);


            /*
             * Задание путей до временных файлов
             * модели оборудования, информации об оборудовании
             * и информации об пакета оборудования
             */

            /*
             * Проверяем наличие временной директории
             * при необходимости создаем
             */
            var tmpPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"Files\Tmp");

            if (!Directory.Exists(tmpPath))
                Directory.CreateDirectory(tmpPath);

            /*
             * Путь к временному файлу семейства
             */
            var tmpModelPath = Path.Combine(tmpPath, "talrato.rfa");

            /*
             * Получаем текущий документ
             */
            var doc = revit.ActiveUIDocument.Document;
            CloudDocument cDoc = new CloudDocument(doc);

            MessagesList messages = new MessagesList();

            /*
             * Перебор элементов пакета оборудования
             */
            foreach (JObject equipment in equipmentPackage)
            {
                /*
                 * Удаление из временной папки всех файлов 
                 */
                DirectoryInfo di = new DirectoryInfo(tmpPath);

                foreach (FileInfo file in di.GetFiles())
                {
                    file.Delete();
                }

                byte[] bytes = Convert.FromBase64String(equipment["file"].ToString());

                /*
                 * Запись семейства оборудования
                 * во временную папку
                 */
                File.WriteAllBytes(tmpModelPath, bytes);


                /*
                 * Открытие модели семейства
                 */
                var eqDoc = revit.Application.OpenDocumentFile(tmpModelPath);

                /*
                 * Вызов функции в которой обрабатывается массив с данными
                 * об оборудовании, полученные из сообщения
                 * - имя семейства
                 * - параметры
                 */
                EquipmentImporterData eqData = ParseEquipmentCommonData(equipment);

                /*
                 * Из типа и подтипа оборудования
                 * формируется имя семейства
                 */
                string eqType = eqData.Type;
                if (eqData.Subtype != "")
                {
                    eqType += $" {eqData.Subtype}";
                }

                /*
                 * Определение пути сохранения семейства 
                 * для дальнейшей загрузки
                 */
                var loadedFamilyPath = GetFamilyFilePath(tmpPath, eqType);

                /*
                 * Инициализация списка для хранение объектов EquipmentImporterData
                 */
                List<EquipmentImporterData> equipmentInstansesParametersValues = new List<EquipmentImporterData>();

                /*
                 * Использование FamilyManager открытого семейства
                 */
                FamilyManager familyManager = eqDoc.FamilyManager;


                // An empty instances array stops the whole package. Any blocks before it have
                // already been placed; the opened family document is closed.
                if (equipment["instances"].Count() == 0)
                {
                    eqDoc.Close();
                    throw new KnownErrorException("Нет оборудования для выгрузки.","");
                }

                using (Transaction t = new Transaction(eqDoc, "Attach instance parameters."))
                {
                    try
                    {
                        t.Start();

                        Log.Debug("Прикрепление параметров экземпляра к семейству.");
                        /*
                         * На основе экземпляра создается объект EquipmentImporterData
                         * содержащий данные о экземпляре из пакета
                         * по этим данным создается список параметров
                         * и прикрепляется к FamilyManager
                         * для дальнейшего расчета
                         *
                         * Сумирование показания у параметру Count
                         * для дальнейшего учета в размещении
                         * 
                         * Если семейство открывается без списка семейств,
                         * то записывается дальнейшее имя
                         */

                        foreach (var parameter in ParseEquipmentInstanceData((JObject)((IEnumerable<JToken>)equipment["instances"]).First()).InstanceParameters)
                        {
                            parameter.AttachParameterIfNotExist(familyManager);

                            if (!parameter.IsInstanceParam)
                            {
                                parameter.AttachToFamilyManager(familyManager);
                            }
                        }
                        Log.Debug("Параметры прикреплены.");

                        t.Commit();

                    }
                    catch (Exception ex)
                    {
                        t.RollBack();
                        messages.Add($"Не удалось прикрепить параметры экземпляра к семейству оборудования {eqType}. Причина: {ex.Message}");
                    }
                }


                /*
                 * Каждый экземпляр рассматривается как отдельное оборудование
                 * описанное по одному адресу, а его добавление в текущий документ
                 * происходит с учетом смещений на расстояния размещения оборудования
                 * 
                 * Цикл перебора экземпляров пакета
                 * Создаются обработанные объекты EquipmentImporterData
                 * из полученных данных о экземпляров из пакета 
                 */

                int countEquipmentInFile = 1;
                {
                    Log.Debug($"Начало выгрузки, общее количество: {equipment["instances"].Count()}");
                    try
                    {
                        foreach (JObject instance in equipment["instances"])
                        {
                            Log.Debug($"Прибор {countEquipmentInFile}");

                            var parameterValue = ParseEquipmentInstanceData(instance);

                            /*
                             * Создание транзации
                             */
                            using (Transaction t = new Transaction(eqDoc, "Set family types."))
                            {
                                FailureHandler.CatchFailures(t);

                                t.Start();

                                familyManager = eqDoc.FamilyManager;


                                if (eqData.FamilyWithTypes)
                                {
                                    /*
                                     * Перебор списка типов семейства
                                     * для поиска типоразмера с названием из пакета
                                     * То ранее было первый параметр семейства device_type
                                     */
                                    var find = false;

                                    Log.Debug("Перебор типов.");

                                    // This only checks that the type exists. The current type is
                                    // not switched, because each symbol is later looked up by name
                                    // in the project.
                                    foreach (FamilyType item in familyManager.Types)
                                    {
                                        if (item.Name == parameterValue.Name)
                                        {
                                            Log.Debug($"Тип найден.");
                                            find = true;
                                            break;
                                        }
                                    }

                                    /*
                                     * Если тип не найден в списке,
                                     * то выдается ошибка
                                     */
                                    if (!find)
                                    {
                                        t.RollBack();
                                        throw new Exception(string.Format(UnknownErrors.NoTypeInFamilyFile, parameterValue.Name));
                                    }
                                }
                                else
                                {
                                    /*
                                     * Создаем новый тип с названием, которое
                                     * было изначально в семействе
                                     * например, в семействе у нас вентилятор,
                                     * а мы делаем экземпляр со значением параметра device_type
                                     * равным для примера колонка,
                                     * тогда создается тип с именем колонка
                                     */
                                    try
                                    {
                                        Log.Debug("Добавление нового типа");
                                        // With no type list in the family, each instance adds a
                                        // type named from its model. A failure, such as a
                                        // duplicate name from repeated instances, becomes a
                                        // warning and the transaction still commits.
                                        familyManager.NewType(parameterValue.Name);

                                        Log.Debug("Новый тип добавлен");

                                        Log.Debug("Обновление документа семейства");
                                        eqDoc.Regenerate();

                                        Log.Debug("Документ обновлен");
                                    }
                                    catch (Exception ex)
                                    {
                                        messages.Add($"Не удалось создать тип {parameterValue.Name} в семействе оборудования {eqType}. Удостоверьтесь в возможности редактирования семейства.");
                                    }

                                }



                                // Every instance is recorded for placement, including those whose
                                // type could not be created. Those instances later turn into a
                                // warning when their symbol is not found.
                                equipmentInstansesParametersValues.Add(parameterValue);

                                ProgressBar.Instance.PerformStep();

                                t.Commit();
                            }
                            countEquipmentInFile++;
                        }

                        /*
                         * Присоединение общих параметров к семейству
                         */
                        using (var t = new Transaction(eqDoc, "Set family common parameters."))
                        {
                            Log.Debug("Прикрепление общих параметров к семейству.");

                            t.Start();

                            familyManager = eqDoc.FamilyManager;


                            /*
                             * Присоединяем параметр ID компании к семейству
                             */
                            DictCloudParameter companyIdParameter = CloudParametersDictionary.Instance[CloudParameters.HCP_COMPANYID];
                            companyIdParameter.Value.AsInt = int.Parse(eqData.Companyid);
                            companyIdParameter.AttachToFamilyManager(familyManager);

                            /*
                             * Прикрепление общих параметров к семейству
                             */
                            foreach (CloudParameter par in eqData.FamilyParameters)
                            {
                                par.AttachToFamilyManager(familyManager);
                            }

                            /*
                             * Обновление документа семейста
                             */
                            eqDoc.Regenerate();
                            t.Commit();
                        }

                        /*
                         * Загрузка семейства в текущий документ
                         */

                        Log.Debug("Загрузка семейства в проект.");

                        var loadedFamily = FamilyUtils.LoadFamilyToDoc(eqDoc, loadedFamilyPath, doc, true);

                        if (loadedFamily == null)
                            throw new Exception(UnknownErrors.CannotLoadFamilyIntoDocument);

                        Log.Debug("Семейство загружено.");

                        /*
                         * Происходит размещение семейства отдельными и независимыми друг от друга
                         * экземплярами в текущем документе с наполнением полученных параметров
                         * и значениями
                         */

                        Log.Debug($"Расстановка оборудования.{equipmentInstansesParametersValues.Count}");
                        countEquipmentInFile = 1;

                        //CREATING DICT FOR EQUIPMENT GROUPED BY LOCATION
                        Dictionary<string, List<EquipmentImporterData>> dictEquipment = new Dictionary<string, List<EquipmentImporterData>>();
                        foreach (EquipmentImporterData eqDataInstance in equipmentInstansesParametersValues)
                        {
                            // Instances without a space id stay out of the grouping. They also
                            // never reset or advance placementShift.
                            if (eqDataInstance.SpaceUniqueId != null)
                            {
                                if (!dictEquipment.ContainsKey(eqDataInstance.SpaceUniqueId))
                                {
                                    dictEquipment.Add(eqDataInstance.SpaceUniqueId, new List<EquipmentImporterData>());
                                }
                                dictEquipment[eqDataInstance.SpaceUniqueId].Add(eqDataInstance);
                            }
                        }

                        // Distances are given in metres and converted to internal units. zeroVal
                        // is the radius for the first unit in a room, placementHeight is the fixed
                        // Z for units spread around a room, and gap is the extra radius added for
                        // each following unit.
                        var zeroVal = UnitUtils.ConvertToInternalUnits(0.5, UnitTypeId.Meters);
                        var placementHeight = UnitUtils.ConvertToInternalUnits(0.5, UnitTypeId.Meters);
                        var gap = UnitUtils.ConvertToInternalUnits(0.25, UnitTypeId.Meters);

                        var placementShift = zeroVal;

                        //ADDING NEW FAMILIES

                        foreach (EquipmentImporterData eqDataInstance in equipmentInstansesParametersValues)
                        {
                            if (eqDataInstance.SpaceUniqueId != null)
                            {
                                // The placement shift starts at zeroVal for the first instance of
                                // each room and grows by gap for each earlier instance of that
                                // room, wherever they stand in the list. Example: three instances
                                // of one room give shifts of 0.5, 0.75 and 1.0 m from the room point.
                                placementShift = zeroVal + gap * dictEquipment[eqDataInstance.SpaceUniqueId].IndexOf(eqDataInstance);
                            }

                            FamilySymbol symbol = FamilyUtils.GetSymbol(doc, eqType, eqDataInstance.Name);



                            if (symbol == null)
                            {
                                messages.Add($"Не удалось разместить оборудование {eqType} с типоразмером {eqDataInstance.Name}. Удостоверьтесь в возможности редактирования семейства.");
                                continue;
                            }

                            using (Transaction t = new Transaction(doc))
                            {
                                t.Start("Equipment placing.");

                                FailureHandler.CatchFailures(t);

                                // A symbol has to be active before NewFamilyInstance can use it.
                                if (!symbol.IsActive)
                                    symbol.Activate();

                                FamilyInstance fi = null;

                                if (eqDataInstance.Location == null)
                                {
                                    /*
                                     * Если оборудование не размещается по точке,
                                     * то оборудование размещается радиально в соответствии
                                     * с смещением (gap)
                                     *  и с учетом колличества оборудование
                                     *  
                                     *
                                     * Проверяется нужно ли и можно ли размещать оборудование
                                     * на помещении с уникальным индефикатором
                                     * 
                                     *  Обработка индефикатора и определения помещения по нему
                                     *  Если удалось, то размещаем оборудование в центре этой комнаты
                                     */

                                    double angle = 0;

                                    // The room is looked up again on each pass, and a missing room
                                    // skips just that pass. Angle and the counter then stay
                                    // unchanged, and every pass adds its own warning.
                                    for (var i = 0; i < eqDataInstance.Count; i++)
                                    {
                                        CloudElement roomElement = cDoc.GetElement(eqDataInstance.SpaceUniqueId);
                                        if (roomElement == null)
                                        {
                                            messages.Add($"Не удалось разместить оборудование {eqType} в помещении/пространстве {eqDataInstance.SpaceUniqueId}. Удостоверьтесь в том, что помещение/пространство существует.");
                                            continue;
                                        }

                                        XYZ locationRoom = (roomElement.Element is Room)
                                            ? (((Room)roomElement.Element).Location as LocationPoint).Point
                                            : (((Space)roomElement.Element).Location as LocationPoint).Point;

                                        // The angle wraps to 0 once it reaches or passes 360
                                        // degrees. The tolerance catches a sum that lands within
                                        // rounding of 360.
                                        if (angle > 360 || Math.Abs(angle - 360) < Constants.EPS)
                                        {
                                            angle = 0;
                                        }
                                        var angleRad = angle * (Math.PI / 180);

                                        var xPoint = locationRoom.X + placementShift * Math.Cos(angleRad);
                                        var yPoint = locationRoom.Y + placementShift * Math.Sin(angleRad);
                                        var zPoint = placementHeight;

                                        // The Z here is the fixed placement height. It is not
                                        // added to the room's height; the room's height only
                                        // chooses the level.
                                        XYZ point = new XYZ(xPoint, yPoint, zPoint);

                                        var level = Utils.GeometryUtils.GetLinkedLevelAtHeight(doc, GetRoomBaseHeight(roomElement));

                                        fi = doc.Create.NewFamilyInstance(point, symbol, level, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);

                                        /*
                                         * Пробегаемся по всем параметрам
                                         * и присваеваем свойства параметров
                                         * вложенными в семейство
                                         */
                                        foreach (var par in eqDataInstance.InstanceParameters)
                                        {

                                            if (par.IsInstanceParam)
                                            {
                                                par.AttachToElement(fi);
                                            }
                                        }

                                        // With Count = 3 the step is 120 degrees; with Count = 7 it
                                        // is 51.43, so the units close the full circle evenly. A
                                        // Count of zero never reaches this line, because the loop
                                        // does not run.
                                        angle += 360.0 / eqDataInstance.Count;
                                        countEquipmentInFile++;
                                    }
                                }
                                else
                                {
                                    /*
                                     * Если есть point
                                     */
                                    var baseHeight = eqDataInstance.Location.Z;

                                    CloudElement roomElement = cDoc.GetElement(eqDataInstance.SpaceUniqueId);
                                    // A room found by the space id overrides the Z from the
                                    // package as the height used to pick a level.
                                    if (roomElement != null)
                                    {
                                        baseHeight = GetRoomBaseHeight(roomElement);
                                    }

                                    var marginFloor = UnitUtils.ConvertToInternalUnits(eqDataInstance.MarginFloor, UnitTypeId.Meters);

                                    var level = Utils.GeometryUtils.GetLinkedLevelAtHeight(doc, baseHeight);

                                    if (level != null)
                                    {
                                        // When a level is found, Z holds only the floor margin,
                                        // taken relative to that level. The Z from the package is
                                        // not used for the point itself.
                                        XYZ point = new XYZ(eqDataInstance.Location.X, eqDataInstance.Location.Y, marginFloor);

                                        fi = doc.Create.NewFamilyInstance(point, symbol, level, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                                    }
                                    else
                                    {
                                        eqDataInstance.Location = new XYZ(eqDataInstance.Location.X, eqDataInstance.Location.Y, eqDataInstance.Location.Z + marginFloor);
                                        // Without a level, the instance is placed at the absolute
                                        // point: the package Z plus the floor margin.
                                        fi = doc.Create.NewFamilyInstance(eqDataInstance.Location, symbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                                    }



                                    /*
                                     * Поворачиваем оборудование, которое было определено
                                     * по точке на угол, пришедший из Cloud
                                     */
                                    fi.Location.Rotate(Line.CreateUnbound(eqDataInstance.Location, XYZ.BasisZ), eqDataInstance.Rotation + Math.PI);

                                    /*
                                     * Пробегаемся по всем параметрам
                                     * и присваеваем свойства параметров
                                     * вложенными в семейство
                                     */
                                    foreach (var par in eqDataInstance.InstanceParameters)
                                    {

                                        if (par.IsInstanceParam)
                                        {
                                            par.AttachToElement(fi);
                                        }
                                    }

                                    countEquipmentInFile++;
                                }

                                ProgressBar.Instance.PerformStep();
                                t.Commit();
                            }

                        }

                    }
                    catch (Exception ex)
                    {
                        // On any failure the family document is closed and the progress bar is
                        // stopped. Errors from that cleanup are ignored so the original exception
                        // is the one rethrown.
                        try
                        {
                            eqDoc.Close();
                            ProgressBar.Instance.Stop();
                        }
                        catch { }

                        foreach (FileInfo file in di.GetFiles())
                        {
                            file.Delete();
                        }


                        // Rethrowing with "throw ex" resets the stack trace to this line.
                        throw ex;
                    }


                }



                /*
                 * Обновляет вид проекта
                 */
                Log.Debug("Обновление вида.");
                revit.ActiveUIDocument.RefreshActiveView();

                // Удаление временных файлов
                foreach (FileInfo file in di.GetFiles())
                {
                    file.Delete();
                }
            }


            ProgressBar.Instance.Stop();

            // Warnings are collected across every block and shown together once the import is
            // done.
            if (messages.Count() > 0)
            {
                WarningWindow.OpenWarningWindow(
                    "Возникло одно или несколько предупреждений",
                    messages.GetText(),
                    new OperationCanceledException(), WarningMode.DEFAULT_WARNING
                );
            }

            // The reported count is the number of instances in the package, not the number
            // actually placed.
            MessageWindow.Info(Messages.EquipmentImportIsOverTitle, string.Format(Messages.EquipmentImportIsOverMessage, cnt.ToString()), "");
        }

        /// <summary>
        /// Формирует путь к файлу семейства внутри временной папки
        /// </summary>
        /// <param name="folder">Временная папка</param>
        /// <param name="familyName">Имя семейства</param>
        private static string GetFamilyFilePath(string folder, string familyName)
        {
            var filePath = Path.Combine(folder, $"{familyName}.rfa");

            var baseFull = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                           + Path.DirectorySeparatorChar;
            var fileFull = Path.GetFullPath(filePath);

            // The folder path is normalised and given a trailing separator, so a family name
            // holding "..", a rooted path or separators cannot resolve outside the temporary
            // folder. The trailing separator also stops a sibling folder such as "Tmp2" from
            // passing the prefix test.
            if (!fileFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
                throw new Exception($"Недопустимое имя семейства: {familyName}");

            return filePath;
        }

        /// <summary>
        /// Считает число элементов оборудования в пакете
        /// </summary>
        /// <param name="equipment">Пакет с оборудованием</param>
        private int EquipmentCount(dynamic equipment)
        {
            int count = 0;
            foreach (JObject equipmentBlock in equipment)
            {
                // Every block must have an "instances" array, or counting throws before any import
                // starts.
                foreach (JObject instance in equipmentBlock["instances"])
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Определение наивысшей отметки помещения
        /// </summary>
        /// <param name="roomElement">Элемент помещения/пространства</param>
        /// <returns>Отметку помещения/пространства</returns>
        public double GetRoomBaseHeight(CloudElement roomElement)
        {
            /*
             * Определение отметки высот уровня помещения
             */
            var roomLevelBaseHeight = ((roomElement.Element is Room)
                ? (roomElement.Element as Room).Level.Elevation
                : (roomElement.Element as Space).Level.Elevation);

            /*
             * Добавление смещения смещения в помещении
             */
            return ((roomElement.Element is Room)
                ? (roomElement.Element as Room).BaseOffset
                : (roomElement.Element as Space).BaseOffset) + roomLevelBaseHeight;
        }
    }
}
