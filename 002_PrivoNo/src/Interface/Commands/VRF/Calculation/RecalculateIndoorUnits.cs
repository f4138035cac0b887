/*
 * Sends indoor unit data from the active document to the recalculation service and reports a
 * summary. Data collection runs under one progress bar; after the reply a second bar is started,
 * sized to the number of entries in the reply's "result" array. The progress bar is stopped on
 * each exit path, whether the command finishes, is cancelled or fails.
 */
using System;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Newtonsoft.Json.Linq;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.Interface.Forms;
using PrivoNo.Library.Exceptions;
using PrivoNo.Settings;
using PrivoNo.Utils;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Document = Autodesk.Revit.DB.Document;

namespace PrivoNo.Interface.Commands.VRF.Calculation
{
    [Transaction(TransactionMode.Manual)]
    class RecalculateIndoorUnits : IExternalCommand
    {
        /// <summary>
        /// calculatedCount and WarningsList are never changed in the shown code, so the summary
        /// always reports zero units and no warnings.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            int calculatedCount = 0;
            MessagesList WarningsList = new MessagesList();

            try
            {

                ProgressBar.Instance.Start("Сбор данных для пересчета внутренних блоков.");

                var data = IndoorUnitCalculator.CollectDataToSend(commandData.Application.ActiveUIDocument.Document);

                var URL = RuntimeSettings.Current.ServiceURL;
                URL.Path = "/indoorUnit/recalc";

                // The collected data is converted to a string and posted as is; the reply must be
                // JSON with a "result" array, otherwise parsing or Count throws and the error
                // handler reports it.
                JObject response = JObject.Parse(HTTPUtils.POST(URL.Uri, Convert.ToString(data)));

                ProgressBar.Instance.Stop();
                // For example, a reply with five items in "result" starts the bar with a count of
                // 5.
                ProgressBar.Instance.Start(response["result"].Count(), "Пересчет внутренних блоков.");

                if (WarningsList.Count() > 0)
                {
                    WarningWindow.OpenWarningWindow(
                        $@"Количество пересчитанных внутренних блоков = {calculatedCount}. Возникли следующие предупреждения: ",
                        WarningsList.GetText(),
                        new OperationCanceledException(),
                        PrivoNo.Interface.Forms.WarningMode.DEFAULT_WARNING);
                }
                else
                {
                    MessageWindow.Info("Результат расчёта", @"Пересчет внутренних блоков завершён.",
                        $@"Количество пересчитанных внутренних блоков = {calculatedCount}.");
                }
            }
            catch (OperationCanceledException)
            {
                // A cancel counts as success, after closing the progress bar if it is still shown.
                if (ProgressBar.Instance.IsShown)
                {
                    ProgressBar.Instance.Stop();
                }
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                if (ProgressBar.Instance.IsShown)
                {
                    ProgressBar.Instance.Stop();
                }
                ErrorHandler.Instance.Handle(ex);
                return Result.Failed;
            }
            if (ProgressBar.Instance.IsShown)
            {
                ProgressBar.Instance.Stop();
            }
            return Result.Succeeded;
        }
    }
}
