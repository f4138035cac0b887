// Plain stand-in of the CefSharp embedded browser (a renderer, not rebuilt here): a browser as handlers receive it.
namespace CefSharp
{
    public interface IWebBrowser
    {
    }
}
