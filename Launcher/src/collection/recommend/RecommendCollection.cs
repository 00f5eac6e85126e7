/*
 * Holds recommended games and replaces them all at once through Copy.
 */
using Launcher.src.redux.state.game;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Launcher.src.collection.recommend
{
    public class RecommendCollection : ObservableCollection<RecommendItem>
    {
        private void OnChanged(NotifyCollectionChangedAction action)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action));
        }

        /// <summary>
        /// Clears and refills Items without per-item events, then sends one Reset so bound views
        /// rebuild; datas must be non-null.
        /// </summary>
        public void Copy(List<RecommendItem> datas)
        {
            this.Items.Clear();
            foreach (RecommendItem item in datas)
            {
                this.Items.Add(item);
            }
            OnChanged(NotifyCollectionChangedAction.Reset);
        }
    }
}
