/*
 * Applies CommonAction changes by copying CommonState, changing the fields for the action's Type
 * and returning a new State that holds the copy. Any other action, or an unknown type, returns the
 * same State object, so reference checks see no change. Two cases reach outside the state:
 * SetTheme parses a theme file from disk and SetColor writes color.xs.
 */
using Launcher.src.redux.action.common;
using Launcher.src.redux.state;
using Launcher.src.redux.state.common;
using Launcher.src.utils;
using Redux.action;
using System.IO;

namespace Launcher.src.redux.reducer
{
    public static class CommonReducer
    {
        public static State Reduce(ReduxAction action, State state)
        {
            CommonAction commonAction = action as CommonAction;
            if (commonAction == null)
            {
                return state;
            }

            // Copy is shallow, so ThemeFile and other reference fields are shared with the old
            // state until a case assigns them.
            CommonState common = state.Common.Copy();
            switch (commonAction.Type)
            {
                case nameof(CommonAction.SetTheme):
                    common.Layout = commonAction.Layout;
                    common.Theme = commonAction.Theme;
                    common.Graphic = commonAction.Graphic;
                    common.GraphicColor = commonAction.GraphicColor;
                    common.Icon = commonAction.Icon;
                    common.Color = commonAction.Color;
                    // Parsed inside the reducer, so each SetTheme reads the disk; layout "full"
                    // with theme t reads StartupPath\resources\theme\full\t.xs.
                    common.ThemeFile = Helper.ParseTheme(ThemePath(commonAction.Layout, commonAction.Theme));
                    break;
                case nameof(CommonAction.SetColor):
                    common.Config = common.Config.SetItem("color", commonAction.Config);
                    File.WriteAllText(Path.Combine(App.CustomPath, @"resources\color.xs"), CryptoUtil.Encode(commonAction.Config.ToString()));
                    // Views compare Color with the value they drew, so a new number makes them
                    // read the colours again.
                    common.Color++;
                    break;
                case nameof(CommonAction.ChangeConfig):
                    // SetItem replaces the whole named section, or adds it when absent.
                    common.Config = common.Config.SetItem(commonAction.Key, commonAction.Config);
                    break;
                case nameof(CommonAction.ChangeLogo):
                    common.Logo = commonAction.Logo;
                    break;
                case nameof(CommonAction.ChangePopupType):
                    common.PopupType = commonAction.Key;
                    break;
                case nameof(CommonAction.ChangePosition):
                    common.Top = commonAction.Top;
                    common.Left = commonAction.Left;
                    break;
                case nameof(CommonAction.Activate):
                    common.WindowEvent = WindowEvent.ACTIVATE;
                    break;
                default:
                    return state;
            }

            State next = state.Copy();
            next.Common = common;
            return next;
        }

        /// <summary>
        /// One theme file per layout and theme under resources\theme.
        /// </summary>
        private static string ThemePath(string layout, string theme)
        {
            // Theme files come from StartupPath, the shipped folder, while color.xs and config.xs
            // live under CustomPath.
            return Path.Combine(App.StartupPath, $@"resources\theme\{layout}\{theme}.xs");
        }
    }
}
