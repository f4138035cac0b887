// Plain stand-in of the Revit API (a host program, not rebuilt here): picking returns what the
// host queued; with nothing queued the pick is cancelled, as when the user presses Esc.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType { Nothing, Element, PointOnElement, Edge, Face, LinkedElement, Subelement }

    public interface ISelectionFilter
    {
        bool AllowElement(Element elem);
    }

    public class Selection
    {
        readonly Document _document;
        readonly List<ElementId> _selected = new();

        public Selection(Document document) { _document = document; }

        /// <summary>Elements the host will hand out on the next picks.</summary>
        public Queue<Element> Picks { get; } = new();

        public ICollection<ElementId> GetElementIds() => _selected.ToList();
        public void SetElementIds(ICollection<ElementId> ids)
        {
            _selected.Clear();
            _selected.AddRange(ids);
        }

        public Reference PickObject(ObjectType objectType) => PickObject(objectType, null, string.Empty);

        public Reference PickObject(ObjectType objectType, ISelectionFilter filter, string statusPrompt)
        {
            while (Picks.Count > 0)
            {
                var element = Picks.Dequeue();
                if (filter == null || filter.AllowElement(element))
                    return new Reference(element);
            }
            throw new Autodesk.Revit.Exceptions.OperationCanceledException();
        }
    }
}

namespace Autodesk.Revit.DB
{
    public class Reference
    {
        public Reference(Element element) { ElementId = element.Id; }
        public ElementId ElementId { get; }
    }
}
