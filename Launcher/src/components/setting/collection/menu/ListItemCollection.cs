/*
 * Observable list of ListItem entries that can be refilled in bulk from a plain list, announcing
 * the whole change as one reset; ExplainText holds a single text.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Launcher.src.components.setting.collection.menu
{
    public class ListItemCollection : ObservableCollection<ListItem>
    {

        /** 変更時のイベントハンドラ **/
        private void OnChanged(NotifyCollectionChangedAction action)
        {
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(action));
        }


        public void Copy(List<ListItem> datas)
        {
            // Writing to Items skips per-item events, so listeners hear nothing until the reset
            // below.
            this.Items.Clear();

            foreach (ListItem data in datas)
            {
                this.Items.Add(data);
            }

            // One Reset tells listeners to reread the entire list after the refill.
            this.OnChanged(NotifyCollectionChangedAction.Reset);
        }


    }


    // 説明文
    public class ExplainText
    {
        public string Text { get; set; }

    }


}
