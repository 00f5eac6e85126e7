/*
 * Holds the header images, which HeaderReducer rebuilds on each SetTheme, and the last header
 * event. Copy is shallow, but the shared image dictionary is immutable.
 */
using Launcher.src.redux.action.header;
using System.Collections.Immutable;
using System.Windows.Media;

namespace Launcher.src.redux.state.header
{
    public class HeaderState
    {
        /// <summary>
        /// Keyed by the HeaderImage names.
        /// </summary>
        public ImmutableDictionary<string, ImageSource> Images { get; set; } = ImmutableDictionary<string, ImageSource>.Empty;
        public HeaderEvent Event { get; set; }

        public HeaderState Copy()
        {
            return (HeaderState)this.MemberwiseClone();
        }
    }
}
