/*
 * Drives GameReducer.Reduce directly with filter actions and inspects the filter map, which keys a
 * list of names by filter kind. WithFilters seeds one name under each of Platform, Category and
 * Utility, so every test starts from three filled lists.
 */
using System.Collections.Immutable;
using Launcher.src.redux.action.game;
using Launcher.src.redux.reducer;
using Launcher.src.redux.state;
using Launcher.src.redux.state.game;
using Xunit;

namespace Tests.Launcher
{
    public class ReducerTests
    {
        private static State Reduce(State state, GameAction action)
        {
            return GameReducer.Reduce(action, state);
        }

        private static State WithFilters()
        {
            var state = new State { Game = new GameState() };
            state = Reduce(state, GameAction.FilterEvent(GameFilter.Platform, "steam", true));
            state = Reduce(state, GameAction.FilterEvent(GameFilter.Category, "rpg", true));
            return Reduce(state, GameAction.FilterEvent(GameFilter.Utility, "voice", true));
        }

        [Fact]
        public void FilterEventAddsANameOnceAndRemovesIt()
        {
            var state = WithFilters();
            // Adding steam a second time must not duplicate it, and the list keeps insertion
            // order, so origin follows steam.
            state = Reduce(state, GameAction.FilterEvent(GameFilter.Platform, "steam", true));
            state = Reduce(state, GameAction.FilterEvent(GameFilter.Platform, "origin", true));
            Assert.Equal(new[] { "steam", "origin" }, state.Game.Filter[GameFilter.Platform]);

            // A false flag removes the name and leaves the other entries in place.
            state = Reduce(state, GameAction.FilterEvent(GameFilter.Platform, "steam", false));
            Assert.Equal(new[] { "origin" }, state.Game.Filter[GameFilter.Platform]);
        }

        [Fact]
        public void FilterEventDropsAListLeftEmpty()
        {
            var state = Reduce(WithFilters(), GameAction.FilterEvent(GameFilter.Category, "rpg", false));
            // Removing rpg empties the Category list, and the reducer then removes the key instead
            // of keeping an empty list.
            Assert.False(state.Game.Filter.ContainsKey(GameFilter.Category));
        }

        /// <summary>
        /// Each clear action drops only its own kind, AllClear drops all three, and both Init
        /// actions keep every list. The action name is also stored in FilterAction.
        /// </summary>
        [Theory]
        [InlineData(GameFilter.AllClear, new string[0])]
        [InlineData(GameFilter.PlatformClear, new[] { GameFilter.Category, GameFilter.Utility })]
        [InlineData(GameFilter.CategoryClear, new[] { GameFilter.Platform, GameFilter.Utility })]
        [InlineData(GameFilter.UtilityClear, new[] { GameFilter.Platform, GameFilter.Category })]
        [InlineData(GameFilter.PlatformInit, new[] { GameFilter.Platform, GameFilter.Category, GameFilter.Utility })]
        [InlineData(GameFilter.CategoryInit, new[] { GameFilter.Platform, GameFilter.Category, GameFilter.Utility })]
        public void FilterAllEventClearsItsLists(string action, string[] kept)
        {
            var state = Reduce(WithFilters(), GameAction.FilterAllEvent(action));
            // Both sides become sorted sets, so the order of the dictionary keys does not affect
            // the comparison.
            Assert.Equal(ImmutableSortedSet.Create(kept), ImmutableSortedSet.CreateRange(state.Game.Filter.Keys));
            Assert.Equal(action, state.Game.FilterAction);
        }
    }
}
