/*
 * Holds one notice entry: its array position and its text.
 */
namespace Launcher.src.collection.notice
{
    public class NoticeItem
    {
        public int Index { get; set; }
        public string Text { get; set; }
    }
}
