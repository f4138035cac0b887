// Plain stand-in of the CefSharp embedded browser (a renderer, not rebuilt here): the handle on a download in progress.
namespace CefSharp
{
    public interface IDownloadItemCallback
    {
    }
}
