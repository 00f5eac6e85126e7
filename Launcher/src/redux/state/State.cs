using Launcher.src.redux.state.common;
using Launcher.src.redux.state.game;
using Launcher.src.redux.state.header;

namespace Launcher.src.redux.state
{
    /// <summary>
    /// The whole store state. A reducer that changes a part returns a new State holding a new part,
    /// so the views' reference comparisons see the change.
    /// </summary>
    public class State
    {
        public CommonState Common { get; set; }
        public GameState Game { get; set; }
        public HeaderState Header { get; set; }

        public State Copy()
        {
            return (State)this.MemberwiseClone();
        }
    }
}
