/*
 * String keys for game filter commands: three filter targets plus Utility, with Clear and Init
 * variants and an AllClear. Each value equals its constant's name, so the keys compare as plain
 * strings.
 */
namespace Launcher.src.redux.state.game
{
    public static class GameFilter
    {
        public const string Platform = "Platform";
        public const string Category = "Category";
        public const string Publisher = "Publisher";
        public const string Utility = "Utility";
        public const string AllClear = "AllClear";
        public const string PlatformClear = "PlatformClear";
        public const string PlatformInit = "PlatformInit";
        public const string CategoryClear = "CategoryClear";
        public const string CategoryInit = "CategoryInit";
        public const string UtilityClear = "UtilityClear";
        public const string None = "None";
    }
}
