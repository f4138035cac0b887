/*
 * Handles a cloud request to import an AHU: it closes the browser, then passes the current Revit
 * UI application, the payload's id and its file to PrivoNoAHU.runPlugin, sending any exception to
 * ErrorHandler.
 */
using System;
using PrivoNo.Interface;
using PrivoNo.Library.Exceptions;
using PrivoNo.Settings;

namespace PrivoNo.CloudService.EventsHandlers
{
    internal class AhuImportEvent : IEvent
    {
        /// <inheritdoc/>
        public void Handle(dynamic data)
        {
            Browser.Instance.Close();
            try
            {
                PrivoNoAHU plugin = new PrivoNoAHU();
                var uiapp = RuntimeSettings.Current.UIApp;
                // The id arrives as a string, so "12" becomes 12; a non-numeric id throws
                // FormatException, which the catch handles.
                int ahuTypeId = int.Parse((string)data["id"]);
                string ahuFile = data["ahuFile"];
                plugin.runPlugin(uiapp, ahuTypeId, ahuFile);
            }
            catch (Exception ex)
            {
                ErrorHandler.Instance.Handle(ex);
            }
        }
    }
}
