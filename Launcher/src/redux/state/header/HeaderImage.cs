/*
 * Header image keys; SETTING's value is "Setting", unlike the upper-case values of the others.
 */
namespace Launcher.src.redux.state.header
{
    public static class HeaderImage
    {
        public const string SETTING = "Setting";
        public const string MINIMIZE = "MINIMIZE";
        public const string CLOSE = "CLOSE";
        public const string RATIO = "RATIO";
    }
}
