// Plain stand-in of the CefSharp embedded browser (a renderer, not rebuilt here): the answer to a download about to start.
using System;

namespace CefSharp
{
    public interface IBeforeDownloadCallback : IDisposable
    {
        bool IsDisposed { get; }

        void Continue(string downloadPath, bool showDialog);
    }
}
