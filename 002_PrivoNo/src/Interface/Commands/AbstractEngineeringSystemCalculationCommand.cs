/*
 * Sends the engineering system chosen by a subclass to the calculation service and opens the
 * calculation page in the shared browser. ExecuteCore builds the system, shows the subclass's
 * selection message, serializes the system to JSON and stores the system and command data in
 * static fields of EngineeringCalculationResultEvent. It then creates or updates the server
 * project through CreateOrUpdateProject. Warnings collected by the system are shown before the
 * page with the returned id is opened.
 */
namespace PrivoNo.Interface.Commands
{
    using System;
    using CloudService;
    using CloudService.EventsHandlers;
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using EngineeringSystems;
    using Interface.Forms;
    using Newtonsoft.Json.Linq;
    using PrivoNo.Settings;
    using Utils;

    /// <summary>
    /// Команда запуска расчета инженерных систем
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public abstract class AbstractEngineeringSystemCalculationCommand : PrivoNoExternalCommandBase
    {
        /// <summary>
        /// Создать объект инженерной системы, для которой будет производиться расчет.
        /// </summary>
        /// <returns>Объект инженерной системы</returns>
        protected abstract EngineeringSystem GetEngineeringSystemToCalculate(UIApplication app);

        /// <summary>
        /// Показать сообщение о выборе соответствующих труб в модели
        /// </summary>
        protected abstract void ShowSelectMessage();

        /// <summary>
        /// Получить тип расчета в виде строки
        /// </summary>
        protected abstract string GetCalculationType();

        /// <summary>
        /// Posts the system JSON as the form field system_data and returns the project id from the
        /// server reply. An empty id creates a project of the subclass's calculation type; any
        /// other id updates that project.
        /// </summary>
        protected string CreateOrUpdateProject(string id, string data)
        {
            URL uri = RuntimeSettings.Current.ServiceURL;

            if (id != "")
            {
                uri.Path = "esc/calculator/update";
                uri.AddQuery("id", id);
            }
            else
            {
                uri.Path = "esc/calculator/create";
                uri.AddQuery("type", GetCalculationType());
            }

            var query = new System.Collections.Generic.Dictionary<string, string>();
            query.Add("system_data", data);

            var content = new System.Net.Http.StringContent(HTTPUtils.DictionaryToQueryString(query), System.Text.Encoding.UTF8, "application/x-www-form-urlencoded");
            // Blocks on the asynchronous post and read through Result. The reply must be a JSON
            // object with a boolean success and, on success, an id.
            var response = JObject.Parse(RuntimeSettings.Current.HttpClient.PostAsync(uri.ToString(), content).Result.Content.ReadAsStringAsync().Result);
            if (!(bool)response["success"])
            {
                // A reply with success false raises the server's message, which ExecuteCore then
                // replaces with its own error.
                throw new Exception((string)response["message"]);
            }
            return (string)response["id"];
        }

        /// <summary>
        /// Функция Revit, выполняющая команду
        /// </summary>
        protected override Result ExecuteCore(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var system = GetEngineeringSystemToCalculate(commandData.Application);

            ShowSelectMessage();
            
            // Получение данных для расчета
            string systemData = system.GetSystemJSONData();

            // Сохранение информации о текущем расчетчике
            // Это нужно для дальнейшей отрисовки результата
            EngineeringCalculationResultEvent.CurrentCalculatingEngineeringSystem = system;
            EngineeringCalculationResultEvent.CommandData = commandData;

            // Получение ID расчета
            string id = system.GetCalcID();
            // Any failure of the request, the parsing or the server reply ends the command with
            // the same generic error, so no browser page is opened.
            try
            {
                id = CreateOrUpdateProject(id, systemData);
            }
            catch 
            {
                throw new Library.Exceptions.KnownErrorException("Не удалось отправить запрос на сервер. Обратитесь к системному администратору.", "");
            }

            // Проверка на предупреждения
            if (system.Warnings.Count() > 0)
            {
                // Warnings are shown only after the project has been saved on the server.
                WarningWindow.OpenWarningWindow("Возникло одно или несколько предупреждений", system.Warnings.GetText(), new OperationCanceledException(), WarningMode.DEFAULT_WARNING);
            }

            // The calculation page is addressed by the id returned from the server, which for a
            // new project replaces the empty id the system held.
            URL uri = RuntimeSettings.Current.ServiceURL;

            uri.Path = "esc/calculator/calc";
            uri.AddQuery("id", id);
            Browser.Instance.Open(uri, null);
            return Result.Succeeded;
        }
    }
}
