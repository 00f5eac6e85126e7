/*
 * Wraps one HeaderEvent in an action of type "Event"; HeaderReducer puts it into a fresh
 * HeaderState.
 */
using Redux.action;

namespace Launcher.src.redux.action.header
{
    public class HeaderAction : ReduxAction
    {
        public HeaderEvent HeaderEvent { get; private set; }

        public static HeaderAction Event(HeaderEvent headerEvent)
        {
            return new HeaderAction() { Type = nameof(Event), HeaderEvent = headerEvent };
        }
    }
}
