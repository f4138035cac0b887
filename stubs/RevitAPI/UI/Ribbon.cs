// Plain stand-in of the Revit API (a host program, not rebuilt here): ribbon panels and buttons,
// recorded so the host can find and press them.
using System.Windows.Media;

namespace Autodesk.Revit.UI
{
    public abstract class RibbonItemData
    {
        protected RibbonItemData(string name) { Name = name; }
        public string Name { get; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        public ImageSource ToolTipImage { get; set; }
        public ContextualHelp ContextualHelp { get; private set; }
        public void SetContextualHelp(ContextualHelp help) => ContextualHelp = help;
    }

    public abstract class ButtonData : RibbonItemData
    {
        protected ButtonData(string name, string text) : base(name) { Text = text; }
        public ImageSource Image { get; set; }
        public ImageSource LargeImage { get; set; }
    }

    public class PushButtonData : ButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name, text)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }
        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
        public string AvailabilityClassName { get; set; }
    }

    public class PulldownButtonData : ButtonData
    {
        public PulldownButtonData(string name, string text) : base(name, text) { }
    }

    public enum ContextualHelpType { None, Url, ChmFile, ContextId }

    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType type, string value)
        {
            HelpType = type;
            HelpPath = value;
        }
        public ContextualHelpType HelpType { get; }
        public string HelpPath { get; }
    }

    public class RibbonItem
    {
        internal RibbonItem(RibbonItemData data) { Data = data; }
        public RibbonItemData Data { get; }
        public string Name => Data.Name;
        public string ItemText { get => Data.Text; set => Data.Text = value; }
        public string ToolTip { get => Data.ToolTip; set => Data.ToolTip = value; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
    }

    public class PushButton : RibbonItem
    {
        internal PushButton(PushButtonData data) : base(data) { }
        public string ClassName => ((PushButtonData)Data).ClassName;
        public string AssemblyName => ((PushButtonData)Data).AssemblyName;
        public string AvailabilityClassName { get => ((PushButtonData)Data).AvailabilityClassName; set => ((PushButtonData)Data).AvailabilityClassName = value; }
        public ImageSource LargeImage { get => ((ButtonData)Data).LargeImage; set => ((ButtonData)Data).LargeImage = value; }
        public ImageSource Image { get => ((ButtonData)Data).Image; set => ((ButtonData)Data).Image = value; }
    }

    public class PulldownButton : RibbonItem
    {
        readonly List<PushButton> _buttons = new();
        internal PulldownButton(PulldownButtonData data) : base(data) { }
        public IList<PushButton> GetItems() => _buttons;

        public PushButton AddPushButton(PushButtonData data)
        {
            var button = new PushButton(data);
            _buttons.Add(button);
            return button;
        }

        public void AddSeparator() { }
    }

    public class RibbonPanel
    {
        readonly List<RibbonItem> _items = new();

        internal RibbonPanel(string tabName, string name)
        {
            TabName = tabName;
            Name = name;
        }

        public string TabName { get; }
        public string Name { get; }
        public string Title { get => Name; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public IList<RibbonItem> GetItems() => _items;

        public RibbonItem AddItem(RibbonItemData data)
        {
            RibbonItem item = data switch
            {
                PushButtonData push => new PushButton(push),
                PulldownButtonData pulldown => new PulldownButton(pulldown),
                _ => new RibbonItem(data),
            };
            _items.Add(item);
            return item;
        }

        public void AddSeparator() { }
    }
}
