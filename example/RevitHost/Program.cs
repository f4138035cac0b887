// The one short example that does Revit's part (Revit is not here; the Revit API stand-in is):
// loads the add-in named by PrivoNo.addin, starts it, opens a small model, presses the ribbon
// button named on the command line and raises Idling. The ribbon's icons need WPF: Windows only.
// Usage: RevitHost <button name>, e.g. RevitHost settings_aboutPlugin
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;

string manifest = Path.Combine(AppContext.BaseDirectory, "PrivoNo.addin");
XElement application = XDocument.Load(manifest).Root.Elements("AddIn").First(a => (string)a.Attribute("Type") == "Application");
Assembly addIn = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, (string)application.Element("Assembly")));

var uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
var ribbon = new UIControlledApplication(uiApp);
var main = (IExternalApplication)Activator.CreateInstance(addIn.GetType((string)application.Element("FullClassName")));
Console.WriteLine($"OnStartup: {main.OnStartup(ribbon)}");

Document model = uiApp.OpenAndActivateDocument(new Document(uiApp.Application)).Document;
new Duct(model, ConnectorProfileType.Round, XYZ.Zero, new XYZ(10, 0, 0));

PushButton button = ribbon.Panels.SelectMany(panel => panel.GetItems())
    .SelectMany(item => item is PulldownButton pulldown ? pulldown.GetItems().Cast<RibbonItem>() : new[] { item })
    .OfType<PushButton>().First(b => b.Name == args[0]);
var command = (IExternalCommand)Activator.CreateInstance(addIn.GetType(button.ClassName));
string message = "";
Console.WriteLine($"{button.ClassName}: {command.Execute(new ExternalCommandData(uiApp), ref message, new ElementSet())} {message}");
uiApp.RaiseIdling();
