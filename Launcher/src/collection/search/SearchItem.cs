/*
 * One search term row: its rank image, its text and its text color.
 */
using System.Windows.Media;

namespace Launcher.src.collection.search
{
    public class SearchItem
    {
        public ImageSource Src { get; set; }
        public string Text { get; set; }
        public string Color { get; set; }
    }
}
