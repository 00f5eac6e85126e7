/*
 * Data for one top-game entry: poster and icon images, a color, two rank flags, and the name,
 * type, path, target, argument and platform fields.
 */
using System.Windows.Media;

namespace Launcher.src.collection.top
{
    public class TopGameItem
    {
        public ImageSource Src { get; set; }
        public ImageSource IconSrc { get; set; }
        public string Color { get; set; }
        public bool IsTopRank { get; set; }
        public bool IsHigherRank { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string RunType { get; set; }
        public string Path { get; set; }
        public string Target { get; set; }
        public string Args { get; set; }
        public string Platform { get; set; }
        public bool IsSteambox { get; set; }
    }
}
