using Launcher.src.redux.state.game;
using Newtonsoft.Json.Linq;
using Redux.action;

namespace Launcher.src.redux.action.game
{
    public class GameAction : ReduxAction
    {
        public string Filter { get; private set; }
        public string Name { get; private set; }
        public bool IsSelected { get; private set; }
        public FilterType FilterType { get; private set; }
        public JObject Game { get; private set; }
        public GameItem Item { get; private set; }

        /// <summary>
        /// Adds name to, or removes it from, the filter list. The last argument changes nothing.
        /// </summary>
        public static GameAction FilterEvent(string filter, string name, bool isSelected, bool notify = true)
        {
            return new GameAction() { Type = nameof(FilterEvent), Filter = filter, Name = name, IsSelected = isSelected };
        }

        /// <summary>
        /// action is one of the GameFilter clear or init keys.
        /// </summary>
        public static GameAction FilterAllEvent(string action)
        {
            return new GameAction() { Type = nameof(FilterAllEvent), Filter = action };
        }

        public static GameAction ChangeFilterType(FilterType filterType)
        {
            return new GameAction() { Type = nameof(ChangeFilterType), FilterType = filterType };
        }

        public static GameAction GameListLoad()
        {
            return new GameAction() { Type = nameof(GameListLoad) };
        }

        public static GameAction AddGameData(JObject game)
        {
            return new GameAction() { Type = nameof(AddGameData), Game = game };
        }

        public static GameAction RemoveGameData(GameItem item)
        {
            return new GameAction() { Type = nameof(RemoveGameData), Item = item };
        }

        public static GameAction SearchEvent(string text)
        {
            return new GameAction() { Type = nameof(SearchEvent), Name = text };
        }
    }
}
