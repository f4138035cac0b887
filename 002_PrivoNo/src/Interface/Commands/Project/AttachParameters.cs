/*
 * Binds the plug-in's parameters to project categories through ParametersToCategoriesBinding while
 * a progress bar is shown, then confirms with a message. Errors inside ExecuteCore are caught
 * there. HandleException applies the same stop-handle-fail steps to exceptions routed to it by the
 * base class.
 */
namespace PrivoNo.Interface.Commands.Project
{
    using System;
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using EngineeringSystems;
    using Forms;
    using Library.Exceptions;
    using Parameters;
    using Resources;

    [Transaction(TransactionMode.Manual)]
    public class AttachParameters : PrivoNoExternalCommandBase
    {
        protected override Result ExecuteCore(ExternalCommandData revit, ref string message, ElementSet elements)
        {
            try
            {
                ProgressBar.Instance.Start(Messages.AttachingParametersToProject);
                ParametersToCategoriesBinding.BindParameters();
                // The bar is stopped before the confirmation window opens.
                ProgressBar.Instance.Stop();
				MessageWindow.Info(Messages.ParametersHasBeenBindedTitle, Messages.ParametersHasBeenBindedMessage);
            }
            catch (Exception ex)
            {
                // Stopping on the error path as well keeps every Start matched by a Stop.
                ProgressBar.Instance.Stop();
                ErrorHandler.Instance.Handle(ex);
                return Result.Failed;
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Same cleanup as the catch block in ExecuteCore: stop the bar, report the error, return
        /// Failed.
        /// </summary>
        protected override Result HandleException(Exception ex, ref string message)
        {
            ProgressBar.Instance.Stop();
            ErrorHandler.Instance.Handle(ex);
            return Result.Failed;
        }
    }
}
