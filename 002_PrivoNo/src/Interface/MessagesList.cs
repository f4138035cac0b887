/*
 * Collects message items in order and can render them as newline-separated text.
 */
using System.Collections.Generic;

namespace PrivoNo.Interface
{
    public class MessagesList
    {
        protected List<MessageItem> _Messages = new List<MessageItem>();

        /// <summary>
        /// Returns the internal list itself, so changes made by a caller change this collection
        /// too.
        /// </summary>
        public List<MessageItem> GetMessages()
        {
            return _Messages;
        }

        public void Add(MessageItem message)
        {
            _Messages.Add(message);
        }

        public void Add(string message)
        {
            _Messages.Add(new MessageItem(message));
        }

        public void Clear()
        {
            _Messages.Clear();
        }

        public string GetText()
        {
            // Uses each item's ToString, which is its Text. Two items "a" and "b" give "a\nb", and
            // an empty list gives an empty string.
            return string.Join<MessageItem>("\n", _Messages);
        }

        public int Count()
        {
            return _Messages.Count;
        }
    }
}
