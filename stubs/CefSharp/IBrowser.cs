// Plain stand-in of the CefSharp embedded browser (a renderer, not rebuilt here): the browser instance behind a control.
namespace CefSharp
{
    public interface IBrowser
    {
    }
}
