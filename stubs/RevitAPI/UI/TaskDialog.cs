// Plain stand-in of the Revit API (a host program, not rebuilt here): task dialogs print to the
// console and return the answer the host queued (Cancel when none is queued).
namespace Autodesk.Revit.UI
{
    [Flags]
    public enum TaskDialogCommonButtons { None = 0, Ok = 1, Yes = 2, No = 4, Cancel = 8, Retry = 16, Close = 32 }
    public enum TaskDialogResult { None = 0, Ok = 1, Cancel = 2, Retry = 4, Yes = 6, No = 7, Close = 8, CommandLink1 = 1001, CommandLink2, CommandLink3, CommandLink4 }

    public class TaskDialog
    {
        /// <summary>Answers the host queued for the next dialogs.</summary>
        public static Queue<TaskDialogResult> Answers { get; } = new();

        /// <summary>What the dialogs showed, newest last.</summary>
        public static List<string> Shown { get; } = new();

        public TaskDialog(string title) { Title = title; }

        public string Title { get; set; }
        public string MainInstruction { get; set; }
        public string MainContent { get; set; }
        public string FooterText { get; set; }

        public TaskDialogResult Show() => Present(Title, MainInstruction + (string.IsNullOrEmpty(MainContent) ? "" : "\n" + MainContent));

        public static TaskDialogResult Show(string title, string mainInstruction, TaskDialogCommonButtons buttons) => Present(title, mainInstruction);

        static TaskDialogResult Present(string title, string text)
        {
            Console.WriteLine($"[{title}] {text}");
            Shown.Add($"{title}: {text}");
            return Answers.Count > 0 ? Answers.Dequeue() : TaskDialogResult.Cancel;
        }
    }
}
