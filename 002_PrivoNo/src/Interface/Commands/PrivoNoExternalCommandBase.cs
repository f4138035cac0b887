/*
 * Gives Revit external commands one shared entry point. Execute makes sure the shared
 * RuntimeSettings are initialized and then runs the subclass's ExecuteCore. An
 * OperationCanceledException becomes Result.Cancelled; any other exception closes a visible
 * progress window and becomes Result.Failed with its message.
 */
using System;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Creation;

using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.Interface.Forms;
using PrivoNo.Settings;


namespace PrivoNo.Interface.Commands
{
    /// <summary>
    /// Manual transaction mode means Revit opens no transaction for the command, so ExecuteCore
    /// must start and commit its own before it changes the document.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public abstract class PrivoNoExternalCommandBase : IExternalCommand
    {
        protected abstract Result ExecuteCore(ExternalCommandData commandData, ref string message, ElementSet elements);

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            try
            {
                // Setup runs inside the try, so a failure during initialization also reaches
                // HandleException.
                OnBeforeExecute(commandData, ref message, elements);
                return this.ExecuteCore(commandData, ref message, elements);
            }
            catch (OperationCanceledException)
            {
                return Result.Cancelled;
            }
            catch (Exception ex)
            {
                return this.HandleException(ex, ref message);
            }
        }
        /// <summary>
        /// Замена инициализации RuntimeSettings для начала работы Hvacr.cloud на всех платформах для одной и той же функции
        /// </summary>
        protected virtual void OnBeforeExecute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (RuntimeSettings.IsInitialized == false)
                RuntimeSettings.Initialize(commandData.Application);
        }

        protected virtual Result HandleException(Exception ex, ref string message)
        {
            if (ProgressBar.Instance.IsShown) {
                ProgressBar.Instance.Stop();
            }
            message = ex.Message;
            return Result.Failed;
        }
    }
}
