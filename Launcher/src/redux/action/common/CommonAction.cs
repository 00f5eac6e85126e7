/*
 * Carries every common change in one action class. Each factory sets Type to its own name, which
 * CommonReducer matches, and fills only the fields that type uses. All other fields stay at their
 * defaults. Some fields are shared between types, so the reducer must read them according to Type.
 */
using Newtonsoft.Json.Linq;
using Redux.action;
using System.Windows.Media.Imaging;

namespace Launcher.src.redux.action.common
{
    public class CommonAction : ReduxAction
    {
        public string Layout { get; private set; }
        public string Theme { get; private set; }
        public int Graphic { get; private set; }
        public string GraphicColor { get; private set; }
        public int Icon { get; private set; }
        public int Color { get; private set; }
        public string Key { get; private set; }
        public JObject Config { get; private set; }
        public BitmapImage Logo { get; private set; }
        public int Top { get; private set; }
        public int Left { get; private set; }

        /// <summary>
        /// Sends the full theme choice; CommonReducer copies every field and loads the theme file
        /// for the given layout and theme.
        /// </summary>
        public static CommonAction SetTheme(string layout, string theme, int graphic, string graphicColor, int icon, int color)
        {
            return new CommonAction() { Type = nameof(SetTheme), Layout = layout, Theme = theme, Graphic = graphic, GraphicColor = graphicColor, Icon = icon, Color = color };
        }

        /// <summary>
        /// The colour JSON travels in Config; the reducer stores it as the "color" section and
        /// saves it to color.xs.
        /// </summary>
        public static CommonAction SetColor(JObject color)
        {
            return new CommonAction() { Type = nameof(SetColor), Config = color };
        }

        public static CommonAction ChangeConfig(string key, JObject config)
        {
            return new CommonAction() { Type = nameof(ChangeConfig), Key = key, Config = config };
        }

        public static CommonAction ChangeLogo(BitmapImage logo)
        {
            return new CommonAction() { Type = nameof(ChangeLogo), Logo = logo };
        }

        /// <summary>
        /// popupType is None, Menu, Custom or Random.
        /// </summary>
        public static CommonAction ChangePopupType(string popupType)
        {
            // The popup type travels in Key, the same field ChangeConfig uses for a section name.
            return new CommonAction() { Type = nameof(ChangePopupType), Key = popupType };
        }

        public static CommonAction ChangePosition(int top, int left)
        {
            return new CommonAction() { Type = nameof(ChangePosition), Top = top, Left = left };
        }

        public static CommonAction Activate()
        {
            return new CommonAction() { Type = nameof(Activate) };
        }
    }
}
