/*
 * Opens the VRF settings form for the active document; any exception from the form goes to
 * ErrorHandler and the command reports failure.
 */
using System;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using PrivoNo.DB;
using Autodesk.Revit.DB.Plumbing;
using PrivoNo.Parameters;
using PrivoNo.Library.Exceptions;
using PrivoNo.Resources;
using System.Windows;

namespace PrivoNo.Interface.Commands.VRF.Calculation
{
    /// <summary>
    /// Класс для перехода к форме задания номиналов из Настроек ВРФ
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class CommonParameters : IExternalCommand
    {
        #region IExternalCommand Members

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            try
            {
                // Reads ActiveUIDocument directly, so with no open document this throws and is
                // handled by the catch below.
                Interface.Forms.CommonParametersVRF.OpenVRFSettings(commandData.Application.ActiveUIDocument.Document);
            }
            catch (Exception ex)
            {
                ErrorHandler.Instance.Handle(ex);
                return Result.Failed;
            }

            return Result.Succeeded;
        }
        #endregion
    }
}
