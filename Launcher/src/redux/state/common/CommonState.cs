using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Windows.Media.Imaging;

namespace Launcher.src.redux.state.common
{
    public class CommonState
    {
        public ImmutableDictionary<string, JObject> Config { get; set; } = ImmutableDictionary<string, JObject>.Empty;
        /// <summary>
        /// Helper.ParseTheme of the current theme file: "image:NAME" holds a serialized Bitmap,
        /// "json:color" the colour JSON text.
        /// </summary>
        public Dictionary<string, object> ThemeFile { get; set; } = new Dictionary<string, object>();
        public BitmapImage Logo { get; set; }
        public string Layout { get; set; }
        public string Theme { get; set; }
        public string GraphicColor { get; set; }
        public int Graphic { get; set; }
        public int Icon { get; set; }
        public int Color { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }
        public string PopupType { get; set; }
        /// <summary>
        /// Views reset it to WindowEvent.NONE once they have acted on it.
        /// </summary>
        public string WindowEvent { get; set; } = common.WindowEvent.NONE;

        public CommonState Copy()
        {
            return (CommonState)this.MemberwiseClone();
        }
    }
}
