// Test helper: plain stand-in of WinForms' IWin32Window (see the project file).
namespace System.Windows.Forms
{
    public interface IWin32Window
    {
        IntPtr Handle { get; }
    }
}
