/*
 * Applies GameAction changes to a copy of GameState and returns a new State holding it; other
 * actions return the same State. ApplyFilter and ClearFilter rebuild the filter lists without
 * mutating the old dictionaries. ChangeFilterType also saves the choice to the registry value that
 * App reads at startup.
 */
using Launcher.src.redux.action.game;
using Launcher.src.redux.state;
using Launcher.src.redux.state.game;
using Launcher.src.utils;
using Microsoft.Win32;
using Redux.action;
using System.Collections.Immutable;

namespace Launcher.src.redux.reducer
{
    public static class GameReducer
    {
        public static State Reduce(ReduxAction action, State state)
        {
            GameAction gameAction = action as GameAction;
            if (gameAction == null)
            {
                return state;
            }

            GameState game = state.Game.Copy();
            switch (gameAction.Type)
            {
                case nameof(GameAction.FilterEvent):
                    game.Filter = ApplyFilter(game.Filter, gameAction.Filter, gameAction.Name, gameAction.IsSelected);
                    break;
                case nameof(GameAction.FilterAllEvent):
                    // FilterAction keeps the action name even for init actions, which ClearFilter
                    // ignores, so views can still react to them.
                    game.FilterAction = gameAction.Filter;
                    game.Filter = ClearFilter(game.Filter, gameAction.Filter);
                    break;
                case nameof(GameAction.ChangeFilterType):
                    game.FilterType = gameAction.FilterType;
                    SaveFilterType(gameAction.FilterType);
                    break;
                case nameof(GameAction.GameListLoad):
                    // The list was built when the action was created, so this only swaps it in.
                    game.Data = gameAction.Data;
                    break;
                case nameof(GameAction.AddGameData):
                    // The item is built from the state as it was before this action.
                    game.Data = game.Data.Add(Helper.GameGenerator(state, gameAction.Game));
                    break;
                case nameof(GameAction.RemoveGameData):
                    // GameItem does not override equality, so Remove matches by reference. The
                    // item must be the same instance held in Data; an unmatched item leaves the
                    // list unchanged.
                    game.Data = game.Data.Remove(gameAction.Item);
                    break;
                case nameof(GameAction.SearchEvent):
                    game.Search = gameAction.Name;
                    break;
                default:
                    return state;
            }

            State next = state.Copy();
            next.Game = game;
            return next;
        }

        /// <summary>
        /// Adds name to the filter's list, or removes it; a list left empty is dropped.
        /// </summary>
        public static ImmutableDictionary<string, ImmutableList<string>> ApplyFilter(ImmutableDictionary<string, ImmutableList<string>> filters, string filter, string name, bool isSelected)
        {
            // Example: with Platform holding [A], selecting B gives [A, B] and selecting A again
            // keeps [A, B]. Deselecting A and then B empties the list and removes the Platform
            // key. Deselecting a name that is not there changes nothing.
            ImmutableList<string> list = filters.ContainsKey(filter) ? filters[filter] : ImmutableList<string>.Empty;
            list = isSelected ? (list.Contains(name) ? list : list.Add(name)) : list.Remove(name);
            return list.IsEmpty ? filters.Remove(filter) : filters.SetItem(filter, list);
        }

        /// <summary>
        /// AllClear empties every list, the other clears their own; the init actions change nothing.
        /// </summary>
        public static ImmutableDictionary<string, ImmutableList<string>> ClearFilter(ImmutableDictionary<string, ImmutableList<string>> filters, string action)
        {
            switch (action)
            {
                case GameFilter.AllClear:
                    return filters.Clear();
                case GameFilter.PlatformClear:
                    return filters.Remove(GameFilter.Platform);
                case GameFilter.CategoryClear:
                    return filters.Remove(GameFilter.Category);
                case GameFilter.UtilityClear:
                    return filters.Remove(GameFilter.Utility);
            }
            // Unknown strings also fall through here and return the same dictionary.
            return filters;
        }

        private static void SaveFilterType(FilterType filterType)
        {
            // Written as "all" or "category"; App's startup maps "category" back to CATEGORY and
            // anything else to ALL.
            Registry.LocalMachine.CreateSubKey("SOFTWARE\\xslauncher").SetValue("filterType", filterType == FilterType.ALL ? "all" : "category");
        }
    }
}
