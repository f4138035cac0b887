// Plain stand-in of the Revit API (a host program, not rebuilt here): element sets.
namespace Autodesk.Revit.DB
{
    public class ElementSet : List<Element>
    {
    }
}
