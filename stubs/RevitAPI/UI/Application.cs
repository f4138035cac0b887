// Plain stand-in of the Revit API (a host program, not rebuilt here): the UI application, its
// documents, the ribbon it records and the Idling event the host raises.
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public class UIApplication
    {
        /// <summary>The application of this session, as the host hands it to ribbon events.</summary>
        internal static UIApplication Session { get; set; }

        public UIApplication(Autodesk.Revit.ApplicationServices.Application application)
        {
            Application = application;
            Session ??= this;
        }

        public Autodesk.Revit.ApplicationServices.Application Application { get; }
        public UIDocument ActiveUIDocument { get; set; }

        public event EventHandler<IdlingEventArgs> Idling;

        /// <summary>Stand-in host helper: opens a document as the active one.</summary>
        public UIDocument OpenAndActivateDocument(Document document) => ActiveUIDocument = new UIDocument(document);

        /// <summary>Stand-in host helper: raises Idling as the host does when it has nothing to do.</summary>
        public void RaiseIdling() => Idling?.Invoke(this, new IdlingEventArgs());
    }

    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
            Selection = new Selection.Selection(document);
        }

        public Document Document { get; }
        public Selection.Selection Selection { get; }
        public void RefreshActiveView() { }

        /// <summary>Points where the host's user will click to place instances.</summary>
        public Queue<XYZ> PlacementPoints { get; } = new();

        /// <summary>Places one instance at each queued point, then ends as when the user presses Esc.</summary>
        public void PromptForFamilyInstancePlacement(FamilySymbol familySymbol)
        {
            if (!familySymbol.IsActive)
                familySymbol.Activate();
            while (PlacementPoints.Count > 0)
                Document.Create.NewFamilyInstance(PlacementPoints.Dequeue(), familySymbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
        }
    }

    public class UIControlledApplication
    {
        readonly List<string> _tabs = new();
        readonly List<RibbonPanel> _panels = new();

        public UIControlledApplication(UIApplication application)
        {
            UIApplication = application;
            UIApplication.Session = application;
        }

        internal UIApplication UIApplication { get; }
        public Autodesk.Revit.ApplicationServices.ControlledApplication ControlledApplication => UIApplication.Application;

        public event EventHandler<IdlingEventArgs> Idling
        {
            add => UIApplication.Idling += value;
            remove => UIApplication.Idling -= value;
        }

        public IReadOnlyList<RibbonPanel> Panels => _panels;

        public void CreateRibbonTab(string tabName)
        {
            if (_tabs.Contains(tabName))
                throw new Autodesk.Revit.Exceptions.ArgumentException("A tab with this name already exists.");
            _tabs.Add(tabName);
        }

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            if (!_tabs.Contains(tabName))
                throw new Autodesk.Revit.Exceptions.ArgumentException("No tab with this name.");
            var panel = new RibbonPanel(tabName, panelName);
            _panels.Add(panel);
            return panel;
        }
    }

    public class RibbonItemEventArgs : EventArgs
    {
        public UIApplication Application => UIApplication.Session;
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application) { Application = application; }
        public UIApplication Application { get; }
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalCommandAvailability
    {
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }
}

namespace Autodesk.Revit.UI.Events
{
    public class IdlingEventArgs : EventArgs
    {
    }
}
