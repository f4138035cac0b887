/*
 * Enables a command only while the active document is a family document. When no UI document is
 * open, the command is disabled.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace PrivoNo.Interface
{
    public class FamilyEditorAvailability : IExternalCommandAvailability
    {
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            var doc = applicationData.ActiveUIDocument?.Document;
            if (doc != null)
            {
                return doc.IsFamilyDocument;
            }
            else
            {
                return false;
            }
        }
    }
}
