/*
 * Holds the hot-game tiles and replaces them in bulk with one change notice.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Launcher.src.collection.hot
{
    public class HotGameCollection : ObservableCollection<HotGameItem>
    {
        private void OnChanged(NotifyCollectionChangedAction action)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action));
        }

        public void Copy(List<HotGameItem> datas)
        {
            // A null list leaves the current tiles in place and raises no event, unlike Copy in
            // the other collections.
            if (datas == null)
            {
                return;
            }
            this.Items.Clear();
            foreach (HotGameItem item in datas)
            {
                this.Items.Add(item);
            }
            OnChanged(NotifyCollectionChangedAction.Reset);
        }
    }
}
