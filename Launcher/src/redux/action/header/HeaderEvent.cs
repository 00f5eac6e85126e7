/*
 * Names each header action, with NONE first so that a default value means no action.
 */
namespace Launcher.src.redux.action.header
{
    public enum HeaderEvent
    {
        NONE,
        MINIMIZE,
        SETTING,
        CLOSE,
        BEAUTY,
        GAME_SETTING,
        POSITION,
        NOTICE,
        MENU,
        INFORMATION,
        STEAM,
        SETTING_CLOSE
    }
}
