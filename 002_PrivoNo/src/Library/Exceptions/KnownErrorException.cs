using System;

namespace PrivoNo.Library.Exceptions
{
    /// <summary>
    /// Exception for expected errors that carries a description besides its message. Description is
    /// virtual so subclasses can compute it.
    /// </summary>
    public class KnownErrorException : Exception
    {
        private string _description;
        public virtual string Description
        {
            get { return _description; }
        }

        public KnownErrorException(string message, string description = "") : base(message)
        {
            this._description = description;
        }
    }
}
