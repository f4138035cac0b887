using PrivoNo.Interface;

namespace PrivoNo.Library
{
    /// <summary>
    /// Base class for models that must validate before saving. Subclasses override ValidateInternal
    /// to add messages to Errors, and override SaveInternal to do the actual save.
    /// </summary>
    public class CloudModel
    {
        public MessagesList Errors = new MessagesList();

        public void Save()
        {
            var isValid = Validate();
            if (!isValid)
            {
                // The thrown exception does not carry the collected Errors text, so callers
                // needing details must read Errors.
                throw new Exception("Something went wrong.");
            }
            SaveInternal();
        }

        public virtual void SaveInternal()
        {
        }

        /// <summary>
        /// With clearErrors false, messages from earlier runs are kept and still make the result
        /// false.
        /// </summary>
        public bool Validate(bool clearErrors = true)
        {
            if (clearErrors)
            {
                Errors.Clear();
            }
            ValidateInternal();
            if (Errors.Count() > 0)
            {
                return false;
            }
            return true;
        }

        public virtual void ValidateInternal()
        {
        }
    }
}
