/*
 * Abstract known error whose message comes from the subclass's GetMessage. Message and Description
 * are overridden, so the empty strings given to the base constructor are never shown.
 */
using Autodesk.Revit.DB;
using PrivoNo.Resources;

namespace PrivoNo.Library.Exceptions
{
    abstract class CloudKnownErrorException : KnownErrorException
    {
        public CloudKnownErrorException() : base("", "") { }

        protected abstract string GetMessage();

        /// <summary>
        /// Not virtual and always empty, so Description is empty for every subclass and the error
        /// dialog shows only the message.
        /// </summary>
        protected string GetDescription()
        {
            return "";
        }

        public override string Message
        {
            get
            {
                return GetMessage();
            }
        }

        public override string Description
        {
            get
            {
                return GetDescription();
            }
        }

        private CloudKnownErrorException(string message, string description) : base(message, description) { }
        private CloudKnownErrorException(string message) : base(message) { }
    }
}
