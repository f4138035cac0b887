/*
 * Attaches a failure preprocessor to a Revit transaction that deletes warnings before commit.
 */
using Autodesk.Revit.DB;

namespace PrivoNo.Library.Exceptions
{
    class FailureHandler : IFailuresPreprocessor
    {
        /// <summary>
        /// Must be called before the transaction commits, because failure handling options only
        /// apply to the commit that follows.
        /// </summary>
        public static void CatchFailures(Transaction transaction)
        {
            var failureOptions = transaction.GetFailureHandlingOptions();
            failureOptions.SetFailuresPreprocessor(new FailureHandler());
            transaction.SetFailureHandlingOptions(failureOptions);
        }

        public FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor)
        {
            var messages = failuresAccessor.GetFailureMessages();
            // DeleteAllWarnings removes warnings only. Error-level failures remain for Revit's own
            // processing after ProceedWithCommit. With no messages, Continue lets the commit go on
            // unchanged.
            if (messages.Count > 0)
            {
                failuresAccessor.DeleteAllWarnings();
                return FailureProcessingResult.ProceedWithCommit;
            }
            return FailureProcessingResult.Continue;
        }
    }
}
