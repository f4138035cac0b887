/*
 * Handles a cloud request to import equipment: it closes the browser, then passes the current
 * Revit UI application and the payload's xml and modelFile strings to EquipmentImporter.Import,
 * sending any exception to ErrorHandler.
 */
using System;
using PrivoNo.Equipment;
using PrivoNo.Library.Exceptions;
using PrivoNo.Settings;

namespace PrivoNo.CloudService.EventsHandlers
{
    internal class EquipmentImportEvent : IEvent
    {
        /// <inheritdoc/>
        public void Handle(dynamic data)
        {
            Browser.Instance.Close();
            try
            {
                EquipmentImporter plugin = new EquipmentImporter();
                var uiapp = RuntimeSettings.Current.UIApp;
                string equipmentFile = data["xml"];
                string modelFile = data["modelFile"];

                plugin.Import(uiapp, equipmentFile, modelFile);
            }
            catch (Exception ex)
            {
                ErrorHandler.Instance.Handle(ex);
            }
        }
    }
}
