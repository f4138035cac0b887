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
    }

    public abstract class ButtonData : RibbonItemData
    {
        protected ButtonData(string name, string text) : base(name) { Text = text; }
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

    public class RibbonItem
    {
        internal RibbonItem(RibbonItemData data) { Data = data; }
        public RibbonItemData Data { get; }
        public string Name => Data.Name;
    }

    public class PushButton : RibbonItem
    {
        internal PushButton(PushButtonData data) : base(data) { }
        public string ClassName => ((PushButtonData)Data).ClassName;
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

        /// <summary>
        /// This does nothing here, while Revit adds a separator line among the pulldown's buttons.
        /// </summary>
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
        public bool Visible { get; set; } = true;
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
    }
}
