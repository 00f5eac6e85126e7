/*
 * Holds the quick-menu entries and defines their item type; Copy replaces the whole list and
 * raises a single Reset.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Media;

namespace Launcher.src.collection.quickMenu
{
    public class QuickMenuCollection : ObservableCollection<QuickMenuItem>
    {
        private void OnChanged(NotifyCollectionChangedAction action)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action));
        }

        /// <summary>
        /// Writes to Items skip per-item events, so the Reset is what makes bound views refresh; a
        /// null list throws after the old entries are already cleared.
        /// </summary>
        public void Copy(List<QuickMenuItem> datas)
        {
            this.Items.Clear();
            foreach (QuickMenuItem item in datas)
            {
                this.Items.Add(item);
            }
            OnChanged(NotifyCollectionChangedAction.Reset);
        }
    }

    /// <summary>
    /// One quick-menu entry: its image, name, and the type and target strings.
    /// </summary>
    public class QuickMenuItem
    {
        public ImageSource Src { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string Target { get; set; }
    }
}
