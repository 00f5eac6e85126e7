/*
 * Window event names as strings; NONE is the empty string, not null.
 */
namespace Launcher.src.redux.state.common
{
    public static class WindowEvent
    {
        public const string NONE = "";
        public const string ACTIVATE = "ACTIVATE";
    }
}
