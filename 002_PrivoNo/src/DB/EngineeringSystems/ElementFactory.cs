/*
 * Builds an EngineeringSystemElement for any Revit element, with no choice by element kind.
 */
using Autodesk.Revit.DB;
using PrivoNo.EngineeringSystems;

namespace PrivoNo.DB.EngineeringSystems
{
    public class ElementFactory
    {
        public static EngineeringSystemElement Factory(Element element, EngineeringSystem engineeringSystem)
        {
            return new EngineeringSystemElement(element, engineeringSystem);
        }
    }
}
