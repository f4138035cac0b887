// Plain stand-in of the Revit API (a host program, not rebuilt here): transactions keep a status;
// rolling one back restores the parameter values set while it was open.
namespace Autodesk.Revit.DB
{
    public enum TransactionStatus { Uninitialized, Started, RolledBack, Committed, Pending, Error, Proceed }

    public class Transaction : IDisposable
    {
        static readonly Dictionary<Document, Transaction> _open = new();

        public Transaction(Document document) : this(document, string.Empty) { }
        public Transaction(Document document, string name)
        {
            Document = document;
            Name = name;
        }

        public Document Document { get; }
        public string Name { get; set; }
        public TransactionStatus Status { get; private set; } = TransactionStatus.Uninitialized;
        FailureHandlingOptions _options = new FailureHandlingOptions();

        internal static Transaction Open(Document document) => _open.TryGetValue(document, out var t) ? t : null;

        public TransactionStatus Start()
        {
            if (Open(Document) != null)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("A transaction is already open in this document.");
            _open[Document] = this;
            return Status = TransactionStatus.Started;
        }

        public TransactionStatus Start(string name)
        {
            Name = name;
            return Start();
        }

        /// <summary>
        /// Commit here skips failure processing. Revit runs it at commit and calls the preprocessor
        /// set in the failure handling options, which this stub only stores.
        /// </summary>
        public TransactionStatus Commit() => Finish(TransactionStatus.Committed);
        public TransactionStatus RollBack() => Finish(TransactionStatus.RolledBack);

        TransactionStatus Finish(TransactionStatus status)
        {
            if (Status != TransactionStatus.Started)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The transaction has not been started.");
            _open.Remove(Document);
            // Rollback undoes only the actions registered through Remember, while Revit undoes
            // every change made while the transaction was open.
            if (status == TransactionStatus.RolledBack)
                for (var i = _undo.Count - 1; i >= 0; i--)
                    _undo[i]();
            _undo.Clear();
            return Status = status;
        }

        readonly List<Action> _undo = new();

        /// <summary>Parameter values set while the transaction is open go back on rollback.</summary>
        internal static void Remember(Document document, Action undo)
        {
            if (document != null && Open(document) is Transaction open)
                open._undo.Add(undo);
        }

        public FailureHandlingOptions GetFailureHandlingOptions() => _options;
        public void SetFailureHandlingOptions(FailureHandlingOptions options) => _options = options;

        public void Dispose()
        {
            if (Status == TransactionStatus.Started)
                RollBack();
        }
    }

    public class SubTransaction : IDisposable
    {
        public SubTransaction(Document document) { Document = document; }
        public Document Document { get; }
        public TransactionStatus Status { get; private set; }
        /// <summary>
        /// This starts whether or not a transaction is open in the document, unlike Revit, which
        /// throws when none is open.
        /// </summary>
        public TransactionStatus Start() => Status = TransactionStatus.Started;
        public TransactionStatus Commit() => Status = TransactionStatus.Committed;
        public void Dispose() { }
    }

    public class FailureHandlingOptions
    {
        public IFailuresPreprocessor Preprocessor { get; private set; }
        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor)
        {
            Preprocessor = preprocessor;
            return this;
        }
    }

    public enum FailureProcessingResult { Continue, ProceedWithCommit, ProceedWithRollBack, WaitForUserInput }
    public enum FailureSeverity { None, Warning, Error, DocumentCorruption }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public class FailureMessageAccessor
    {
        public FailureSeverity Severity { get; }
    }

    public class FailuresAccessor
    {
        readonly List<FailureMessageAccessor> _messages;
        public IList<FailureMessageAccessor> GetFailureMessages() => _messages;
        public void DeleteAllWarnings() => _messages.RemoveAll(m => m.Severity == FailureSeverity.Warning);
    }
}
