/*
 * Holds the game list that views bind to, and lets callers swap in a whole new list with one
 * refresh.
 */
using Launcher.src.redux.state.game;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Launcher.src.collection.game
{
    public class GameCollection : ObservableCollection<GameItem>
    {
        private void OnChanged(NotifyCollectionChangedAction action)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action));
        }

        /// <summary>
        /// Items is changed directly, so no per-item events fire; the single Reset afterwards makes
        /// views reread everything. datas must not be null.
        /// </summary>
        public void Copy(List<GameItem> datas)
        {
            this.Items.Clear();
            foreach (GameItem item in datas)
            {
                this.Items.Add(item);
            }
            OnChanged(NotifyCollectionChangedAction.Reset);
        }
    }
}
