/*
 * Holds utility entries and swaps in a new set with a single Reset.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Launcher.src.collection.utility
{
    public class UtilityCollection : ObservableCollection<UtilityItem>
    {
        private void OnChanged(NotifyCollectionChangedAction action)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action));
        }

        /// <summary>
        /// Items is written directly, so no per-item events fire; a null list throws once the old
        /// entries are gone.
        /// </summary>
        public void Copy(List<UtilityItem> datas)
        {
            this.Items.Clear();
            foreach (UtilityItem item in datas)
            {
                this.Items.Add(item);
            }
            OnChanged(NotifyCollectionChangedAction.Reset);
        }
    }
}
