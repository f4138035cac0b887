/*
 * Posts radiator data collected from the active Revit document to the recalculation endpoint and
 * writes the returned family types and parameters back onto the matching elements. The order is:
 * collect and post, check the success flag, show any server warnings, then apply every
 * recalculated entry inside one transaction. Problems with individual elements go into a shared
 * list, which is reported at the end together with the count of updated radiators. The progress
 * bar started at the beginning is stopped on both the failure path and the success path.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.Interface.Forms;
using PrivoNo.Parameters;
using PrivoNo.Settings;
using PrivoNo.Utils;

namespace PrivoNo.Interface.Commands.Heating.Calculations
{
  [Transaction(TransactionMode.Manual)]
  internal class RecalculateRadiators : PrivoNoExternalCommandBase
  {
    protected override Result ExecuteCore(
      ExternalCommandData commandData,
      ref string message,
      ElementSet elements)
    {
      Document activeDocument = commandData.Application.ActiveUIDocument.Document;
      MessagesList warnings = new MessagesList();

      ProgressBar.Instance.Start("Сбор данных для пересчета радиаторов.");

      // The request body is built from the whole active document; this command makes no element
      // selection.
      JObject response = RequestRadiatorRecalculation(RadiatorsCalculator.CollectDataToSend(activeDocument));

      if (!IsSuccess(response))
      {
        ShowServerError(response);
        EnsureProgressBarStopped();
        // A server failure still returns Succeeded; the error reaches the user only through the
        // warning window.
        return Result.Succeeded;
      }

      ShowResponseWarnings(response);

      int calculatedCount = ApplyResultsToDocument(response, activeDocument, warnings);

      NotifyCompletion(calculatedCount, warnings);
      EnsureProgressBarStopped();

      return Result.Succeeded;
    }

    private static JObject RequestRadiatorRecalculation(JObject payload)
    {
      URL serviceURL = RuntimeSettings.Current.ServiceURL;
      serviceURL.Path = "/radiator/recalcWaterTemp";

      // The payload is sent as a JSON string; a response body that is not a JSON object makes
      // Parse throw.
      return JObject.Parse(HTTPUtils.POST(serviceURL.Uri, payload.ToString()));
    }

    private static bool IsSuccess(JObject response)
    {
      // A null response or a missing success field counts as failure.
      return response != null && (response["success"]?.Value<bool>() ?? false);
    }

    private static void ShowServerError(JObject response)
    {
      string message = response?["error"]?.ToString() ?? "Неизвестная ошибка";
      string details = response?["details"]?.ToString() ?? string.Empty;

      WarningWindow.OpenWarningWindow(message, details, new OperationCanceledException(), WarningMode.DEFAULT_WARNING);
    }

    private static void ShowResponseWarnings(JObject response)
    {
      // Warnings and details are shown together in one window, with details appended directly and
      // no separator.
      string? warnings = response?["warnings"]?.ToString();

      if (string.IsNullOrWhiteSpace(warnings))
        return;

      string details = response?["details"]?.ToString() ?? string.Empty;

      WarningWindow.OpenWarningWindow(
        "Возникло одно или несколько предупреждений",
        warnings + details,
        new OperationCanceledException(),
        WarningMode.DEFAULT_WARNING);
    }

    private static int ApplyResultsToDocument(JObject response, Document document, MessagesList warnings)
    {
      JArray? elements = response?["result"] as JArray;

      // A missing, non-array or empty result changes nothing and gives a count of zero.
      if (elements == null || !elements.Any())
        return 0;

      // The bar is restarted in counted mode so that each result entry advances it by one step.
      ProgressBar.Instance.Stop();
      ProgressBar.Instance.Start(elements.Count, "Пересчет радиаторов.");

      ResultSaver saver = new ResultSaver();
      int calculatedCount = 0;

      // All element updates share one transaction, which is committed even when some elements
      // fail, because failures are caught per element.
      using (Transaction transaction = new Transaction(document, "Apply result to radiators."))
      {
        transaction.Start();

        foreach (JObject elementData in elements)
        {
          ProgressBar.Instance.PerformStep();

          // Entries whose recalculated flag is not true are skipped but still advance the progress
          // bar.
          if (elementData?["recalculated"]?.Value<bool>() != true)
            continue;

          if (TryApplyElementResult(document, saver, elementData, warnings))
            calculatedCount++;
        }

        transaction.Commit();
      }

      return calculatedCount;
    }

    private static bool TryApplyElementResult(
      Document document,
      ResultSaver saver,
      JObject elementData,
      MessagesList warnings)
    {
      string? uniqueId = elementData?["uniqueId"]?.ToString();

      // An entry without a uniqueId is skipped silently, unlike a missing element, which adds a
      // warning.
      if (string.IsNullOrEmpty(uniqueId))
        return false;

      Element element = document.GetElement(uniqueId);

      if (element == null)
      {
        warnings.Add($"Не удалось найти элемент с UniqueId = {uniqueId}.");
        return false;
      }

      try
      {
        // The family type is switched to the returned name unless the element's type has the
        // do-not-change parameter set to 1. Non-family instances, and types without that
        // parameter, are treated as unlocked.
        string doNotChangeFamilyTypeParameterName = CloudParametersDictionary.Instance[CloudParameters.HCP_DO_NOT_CHANGE_FAMILY_TYPE_WHEN_EQUIPMENT_MODEL_CHANGES].Name;
        Parameter? doNotChangeFamilyTypeParameter = (element as FamilyInstance)?.Symbol?.LookupParameter(doNotChangeFamilyTypeParameterName);

        if (doNotChangeFamilyTypeParameter == null || doNotChangeFamilyTypeParameter.AsInteger() != 1)
        {
          string? familyTypeName = elementData["name"]?.ToString();
          if (!string.IsNullOrWhiteSpace(familyTypeName))
            saver.SetFamilyType(element, familyTypeName);
        }

        // Parameters are applied even when the type was kept or no name was returned.
        saver.ApplyResultToElement(elementData["parameters"], element);

        return true;
      }
      catch (Exception exception)
      {
        // An exception from one element becomes a warning, and that element is left out of the
        // count.
        warnings.Add(exception.Message);
        return false;
      }
    }

    private static void NotifyCompletion(int calculatedCount, MessagesList warnings)
    {
      // When there are warnings, the count is shown in the warning window's title; otherwise an
      // info window reports it.
      if (warnings.Count() > 0)
      {
        WarningWindow.OpenWarningWindow(
          $"Количество пересчитанных радиаторов = {calculatedCount}. Возникли следующие предупреждения: ",
          warnings.GetText(),
          new OperationCanceledException(),
          WarningMode.DEFAULT_WARNING);
        return;
      }

      MessageWindow.Info(
        "Результат расчёта",
        "Пересчет радиаторов завершён.",
        $"Количество пересчитанных радиаторов = {calculatedCount}.");
    }

    private static void EnsureProgressBarStopped()
    {
      // Stops the bar only while it is shown, so calling this on either exit path is harmless.
      if (ProgressBar.Instance.IsShown)
        ProgressBar.Instance.Stop();
    }
  }
}
