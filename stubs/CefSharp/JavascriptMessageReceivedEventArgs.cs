// Plain stand-in of the CefSharp embedded browser (a renderer, not rebuilt here): a message the page posted.
using System;

namespace CefSharp
{
    public class JavascriptMessageReceivedEventArgs : EventArgs
    {
        public object Message { get; }
    }
}
