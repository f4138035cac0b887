/*
 * Turns any exception into a user-facing task dialog through one shared handler instance.
 */
using Autodesk.Revit.UI;
using System;
using PrivoNo.Interface;
using PrivoNo.Resources;
using PrivoNo.Settings;
using PrivoNo.Utils;

namespace PrivoNo.Library.Exceptions
{
    class ErrorHandler
    {
        private static ErrorHandler _Instance;

        private ErrorHandler()
        {
        }

        public static ErrorHandler Instance
        {
            get
            {
                // Created on first access and then reused.
                if (_Instance == null)
                {
                    _Instance = new ErrorHandler();
                }
                return _Instance;
            }
        }

        public void Handle(Exception ex)
        {
            // Stops the progress bar first so it does not stay over the dialog. Any failure while
            // stopping is swallowed, so the error dialog is still shown.
            try
            {
                Interface.Forms.ProgressBar.Instance.Stop();
            }
            catch { }

            // Known errors, including CloudKnownErrorException subclasses, show their own message
            // and description. Every other exception shows only its Message inside the generic
            // unknown-error texts.
            if (ex is KnownErrorException knownError)
            {
                MessageWindow.KnownError(knownError.Message, knownError.Description);
            }
            else
            {
                MessageWindow.UnknownError(ex.Message);
            }
        }
    }
}
