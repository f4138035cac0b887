// Plain stand-in of the CefSharp embedded browser (a renderer, not rebuilt here): what a download handler is told about a download.
namespace CefSharp
{
    public class DownloadItem
    {
        public bool IsValid { get; set; }

        public bool IsInProgress { get; set; }

        public bool IsComplete { get; set; }

        public string Url { get; set; }

        public string SuggestedFileName { get; set; }

        public string MimeType { get; set; }

        public string ContentDisposition { get; set; }

        public long TotalBytes { get; set; }

        public long CurrentSpeed { get; set; }

        public int PercentComplete { get; set; }
    }
}
