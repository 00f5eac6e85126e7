using Launcher.src.redux.state;
using Launcher.src.redux.state.game;
using Launcher.src.utils;
using Newtonsoft.Json.Linq;
using Redux.action;
using System.Collections.Immutable;
using System.IO;
using System.Linq;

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
        public ImmutableList<GameItem> Data { get; private set; }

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

        /// <summary>
        /// The list is loaded here, on the caller's thread, so the reducer only puts it in and
        /// what is dispatched meanwhile stays.
        /// </summary>
        public static GameAction GameListLoad()
        {
            return new GameAction() { Type = nameof(GameListLoad), Data = LoadGameList(App.Store.GetState()) };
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

        /// <summary>
        /// game.xs with the customGame overrides, the games in the custom folder and the gamebox
        /// list, each made into a GameItem.
        /// </summary>
        private static ImmutableList<GameItem> LoadGameList(State state)
        {
            JObject gameData = JsonUtil.ParseXS("game.xs");
            JArray data = (JArray)gameData["data"];

            JObject customs;
            if (state.Common.Config.TryGetValue("customGame", out customs))
            {
                foreach (JObject game in data)
                {
                    JObject custom = customs[game["name"].ToString()] as JObject;
                    if (custom != null)
                    {
                        game["type"] = custom["type"];
                        game["path"] = custom["path"];
                    }
                }
            }

            App.CustomGamePath.Create();
            foreach (FileInfo file in App.CustomGamePath.GetFiles())
            {
                bool isSteam = file.Extension == ".url" && File.ReadAllText(file.FullName).Contains("steam://");
                JObject custom = isSteam ? JsonUtil.CustomSteamGenerator(file) : JsonUtil.CustomGameGenerator(file);
                data.Add(custom);
            }

            GameboxUtil.LoadGamebox(gameData);

            return ImmutableList.CreateRange(gameData["data"].Select(game => Helper.GameGenerator(state, (JObject)game)));
        }
    }
}
