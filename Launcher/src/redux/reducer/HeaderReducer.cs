using Launcher.src.redux.action.common;
using Launcher.src.redux.action.header;
using Launcher.src.redux.state;
using Launcher.src.redux.state.header;
using Launcher.src.utils;
using Redux.action;
using System.Collections.Immutable;
using System.Windows.Media;

namespace Launcher.src.redux.reducer
{
    public static class HeaderReducer
    {
        public static State Reduce(ReduxAction action, State state)
        {
            HeaderState header;
            if (action is HeaderAction headerAction)
            {
                // A new Header for every event, so subscribers act on each event once.
                header = state.Header.Copy();
                header.Event = headerAction.HeaderEvent;
            }
            else if (action is CommonAction && action.Type == nameof(CommonAction.SetTheme))
            {
                // The common reducer runs first, so ThemeFile already holds the new theme. The
                // event is cleared, so no subscriber takes the new Header for a repeated event.
                header = state.Header.Copy();
                header.Images = LoadImages(state);
                header.Event = HeaderEvent.NONE;
            }
            else
            {
                return state;
            }

            State next = state.Copy();
            next.Header = header;
            return next;
        }

        private static ImmutableDictionary<string, ImageSource> LoadImages(State state)
        {
            var images = ImmutableDictionary.CreateBuilder<string, ImageSource>();
            foreach (string key in new[] { HeaderImage.SETTING, HeaderImage.MINIMIZE, HeaderImage.CLOSE, HeaderImage.RATIO })
            {
                images.Add(key, Helper.GetImageFromState(state, "image:" + key));
            }
            return images.ToImmutable();
        }
    }
}
