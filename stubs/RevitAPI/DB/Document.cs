// Plain stand-in of the Revit API (a host program, not rebuilt here): a document holds its
// elements by id, its parameter bindings and its categories.
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        readonly Dictionary<ElementId, Element> _elements = new();
        long _nextId = 1;

        public Document(Application application, bool isFamilyDocument = false, string title = "Project")
        {
            Application = application;
            IsFamilyDocument = isFamilyDocument;
            Title = title;
            Settings = new Settings();
            ParameterBindings = new DefinitionBindingMap();
            ProjectInformation = new ProjectInfo(this) { Category = Settings.Categories[BuiltInCategory.OST_ProjectInformation] };
            if (isFamilyDocument)
            {
                FamilyManager = new FamilyManager(this);
                OwnerFamily = new Family(this, title);
            }
        }

        public Application Application { get; }
        public bool IsFamilyDocument { get; }
        public string Title { get; set; }
        public string PathName { get; set; } = string.Empty;
        public Settings Settings { get; }
        public DefinitionBindingMap ParameterBindings { get; }
        public ProjectInfo ProjectInformation { get; }
        public FamilyManager FamilyManager { get; }

        internal ElementId Register(Element element)
        {
            var id = new ElementId(_nextId++);
            _elements[id] = element;
            return id;
        }

        internal IEnumerable<Element> Elements => _elements.Values;

        public Element GetElement(ElementId id) => id != null && _elements.TryGetValue(id, out var e) ? e : null;

        public Element GetElement(Reference reference) => GetElement(reference.ElementId);

        public View ActiveView { get; set; }

        public Element GetElement(string uniqueId) => _elements.Values.FirstOrDefault(e => e.UniqueId == uniqueId);

        /// <summary>
        /// Removes only this one element and gives an empty list for an unknown id; Revit also
        /// deletes the elements that depend on it and lists their ids.
        /// </summary>
        public ICollection<ElementId> Delete(ElementId id)
        {
            var deleted = new List<ElementId>();
            if (_elements.Remove(id, out var element))
            {
                deleted.Add(id);
                Detach(element);
            }
            return deleted;
        }

        /// <summary>
        /// Has an empty body here; in Revit it brings the model up to date after changes.
        /// </summary>
        public void Regenerate() { }

        /// <summary>
        /// Shared parameters bound to an element's category appear on it (instance bindings) or on
        /// its type (type bindings), as the host shows them.
        /// </summary>
        internal void AddBoundParameters(Element element, List<Parameter> parameters)
        {
            if (element.Category == null)
                return;
            foreach (var (definition, binding) in ParameterBindings.Entries)
            {
                var wanted = binding is InstanceBinding ? element is not ElementType : element is ElementType;
                if (wanted && binding.Categories.Contains(element.Category)
                    && !parameters.Any(p => p.Definition.Name == definition.Name))
                    parameters.Add(new Parameter(element, definition));
            }
        }
    }

    public class ProjectInfo : Element
    {
        public ProjectInfo(Document document) : base(document) { Name = "Project Information"; }
    }

    public class Settings
    {
        public Categories Categories { get; } = new Categories();
    }

    public class Categories : IEnumerable<Category>
    {
        /// <summary>
        /// Makes one category per listed enum value, named by stripping OST_ (for example,
        /// OST_DuctCurves gives DuctCurves); Revit uses display names such as Ducts and has many
        /// more categories.
        /// </summary>
        readonly Dictionary<BuiltInCategory, Category> _categories = Enum.GetValues<BuiltInCategory>()
            .Where(c => c != BuiltInCategory.INVALID)
            .ToDictionary(c => c, c => new Category(c, c.ToString().Replace("OST_", "")));

        public Category this[BuiltInCategory category] => _categories.TryGetValue(category, out var c) ? c : null;
        public IEnumerator<Category> GetEnumerator() => _categories.Values.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class CategorySet : IEnumerable<Category>
    {
        readonly List<Category> _items = new();
        public bool Insert(Category category)
        {
            if (_items.Contains(category)) return false;
            _items.Add(category);
            return true;
        }
        public bool Contains(Category category) => _items.Any(c => c.Id == category.Id);
        public IEnumerator<Category> GetEnumerator() => _items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class Binding { }

    public abstract class ElementBinding : Binding
    {
        protected ElementBinding(CategorySet categories) { Categories = categories ?? new CategorySet(); }
        public CategorySet Categories { get; set; }
    }

    public class InstanceBinding : ElementBinding
    {
        public InstanceBinding(CategorySet categories = null) : base(categories) { }
    }

    public class TypeBinding : ElementBinding
    {
        public TypeBinding(CategorySet categories = null) : base(categories) { }
    }

    public class BindingMap
    {
        readonly Dictionary<string, (Definition Definition, ElementBinding Binding)> _map = new();

        internal IEnumerable<(Definition, ElementBinding)> Entries => _map.Values.Select(v => (v.Definition, v.Binding));

        /// <summary>
        /// The group argument is ignored, and definitions are keyed by name alone, so two
        /// definitions that share a name count as one; Revit files the parameter under the given
        /// group.
        /// </summary>
        public bool Insert(Definition key, Binding item, ForgeTypeId group)
        {
            if (_map.ContainsKey(key.Name)) return false;
            _map[key.Name] = (key, (ElementBinding)item);
            return true;
        }
        public bool ReInsert(Definition key, Binding item, ForgeTypeId group)
        {
            _map[key.Name] = (key, (ElementBinding)item);
            return true;
        }
        public bool Contains(Definition key) => key != null && _map.ContainsKey(key.Name);
        public bool Remove(Definition key) => _map.Remove(key.Name);
    }
}
