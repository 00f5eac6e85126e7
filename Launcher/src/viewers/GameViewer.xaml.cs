using System.Windows;

using Launcher.src.redux.state.game;

namespace Launcher.src.viewers
{
    public partial class GameViewer : Window
    {
        /// <summary>
        /// Read-only view of the game's fields, bound to the item.
        /// </summary>
        public GameViewer(GameItem item)
        {
            InitializeComponent();
            this.DataContext = item;
        }
    }
}
