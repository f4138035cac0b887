// Plain stand-in of the Revit API (a host program, not rebuilt here): the collector filters the
// document's elements.
namespace Autodesk.Revit.DB
{
    public abstract class ElementFilter
    {
        public abstract bool PassesFilter(Element element);
    }

    public class ElementCategoryFilter : ElementFilter
    {
        readonly ElementId _category;
        readonly bool _inverted;
        public ElementCategoryFilter(BuiltInCategory category, bool inverted = false) : this(new ElementId(category), inverted) { }
        public ElementCategoryFilter(ElementId categoryId, bool inverted = false)
        {
            _category = categoryId;
            _inverted = inverted;
        }
        public override bool PassesFilter(Element element) => (element.Category?.Id == _category) != _inverted;
    }

    public class LogicalOrFilter : ElementFilter
    {
        readonly IList<ElementFilter> _filters;
        public LogicalOrFilter(IList<ElementFilter> filters) { _filters = filters; }
        public override bool PassesFilter(Element element) => _filters.Any(f => f.PassesFilter(element));
    }

    public class FilteredElementCollector : IEnumerable<Element>
    {
        IEnumerable<Element> _elements;

        /// <summary>
        /// Takes every element of the document at once, and the collector can be read with no
        /// filter applied; Revit throws when a collector with no filter is enumerated.
        /// </summary>
        public FilteredElementCollector(Document document) { _elements = document.Elements.ToList(); }

        FilteredElementCollector Where(Func<Element, bool> predicate)
        {
            _elements = _elements.Where(predicate).ToList();
            return this;
        }

        public FilteredElementCollector OfClass(Type type) => Where(type.IsInstanceOfType);
        public FilteredElementCollector OfCategory(BuiltInCategory category) => Where(e => e.Category?.Id == new ElementId(category));
        public FilteredElementCollector WherePasses(ElementFilter filter) => Where(filter.PassesFilter);
        public FilteredElementCollector WhereElementIsNotElementType() => Where(e => e is not ElementType);
        public IList<Element> ToElements() => _elements.ToList();
        public ICollection<ElementId> ToElementIds() => _elements.Select(e => e.Id).ToList();
        public IEnumerator<Element> GetEnumerator() => _elements.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class RevitLinkInstance : Element
    {
        public RevitLinkInstance(Document document, Document linked) : base(document) { LinkDocument = linked; }
        Document LinkDocument { get; }
        public Document GetLinkDocument() => LinkDocument;
        /// <summary>
        /// Always the identity in this stub, so linked coordinates equal host coordinates; Revit
        /// gives the link's placement transform.
        /// </summary>
        public Transform GetTotalTransform() => Transform.Identity;
    }
}
