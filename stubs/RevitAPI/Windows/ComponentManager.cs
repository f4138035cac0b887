// Plain stand-in of the Revit API (a host program, not rebuilt here): the host's main window.
namespace Autodesk.Windows
{
    public static class ComponentManager
    {
        public static IntPtr ApplicationWindow { get; set; } = IntPtr.Zero;
    }
}
