using System.Collections.Immutable;

namespace Launcher.src.redux.state.game
{
    public class GameState
    {
        public ImmutableList<GameItem> Data { get; set; } = ImmutableList<GameItem>.Empty;
        /// <summary>
        /// Selected names by GameFilter key (Platform, Category, Publisher, Utility); a key without
        /// selected names is left out, so an empty dictionary means no filter.
        /// </summary>
        public ImmutableDictionary<string, ImmutableList<string>> Filter { get; set; } = ImmutableDictionary<string, ImmutableList<string>>.Empty;
        /// <summary>
        /// Views reset it to GameFilter.None once they have acted on it.
        /// </summary>
        public string FilterAction { get; set; } = GameFilter.None;
        public FilterType FilterType { get; set; }
        public string Search { get; set; } = "";

        public GameState Copy()
        {
            return (GameState)this.MemberwiseClone();
        }
    }
}
