/*
 * Plain data for one hot-game tile: its link and launch fields, its image and size, and its place
 * in the grid.
 */
using System.Windows.Media;

namespace Launcher.src.collection.hot
{
    public class HotGameItem
    {
        public string ClickType { get; set; }
        public string Url { get; set; }    
        public ImageSource Src { get; set; }
        /// <summary>
        /// Height and Width are whole numbers here, while RecommendItem uses double.
        /// </summary>
        public int Height { get; set; }
        public int Width { get; set; }
        
        
        public string Name { get; set; }
        /// <summary>
        /// Row and column give the tile's grid cell; Colspan and Rowspan say how many cells it
        /// covers.
        /// </summary>
        public int RowIndex { get; set; }
        public int ColIndex { get; set; }
        public int Colspan { get; set; }
        public int Rowspan { get; set; }
        
        //게임쪽 필드
        public string Args {get;set; } = "";
        public string Type { get; set; }
        public string RunType { get; set; }
        public string Path { get; set; }
        public string Target { get; set; }
        

        public string Platform { get; set; }
        public bool IsSteambox { get; set; }
    }
}
