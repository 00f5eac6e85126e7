/*
 * Filter kinds for the game list; ALL is the default value.
 */
namespace Launcher.src.redux.state.game
{
    public enum FilterType
    {
        ALL,
        CATEGORY
    }
}
