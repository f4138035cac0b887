// Plain stand-in of the Revit API (a host program, not rebuilt here): element sets.
namespace Autodesk.Revit.DB
{
    public class ElementSet : List<Element>
    {
        public void Insert(Element element) => Add(element);
        public int Size => Count;
        public bool IsEmpty => Count == 0;
    }
}
