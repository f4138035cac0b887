/*
 * Holds one message text, and its ToString returns that text when it is listed or joined.
 */
namespace PrivoNo.Interface
{
    public class MessageItem
    {
        public string Text = "";

        public MessageItem(string text)
        {
            Text = text;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
