/*
 * Observable list of LayoutItem entries whose changes are announced to anything bound to it.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Launcher.src.components.setting.collection.layout
{
    public class LayoutCollection : ObservableCollection<LayoutItem>
    {

        /** 変更時のイベントハンドラ **/
        private void OnChanged(NotifyCollectionChangedAction action)
        {
            // Args carrying only an action are valid for Reset; any other action makes the
            // constructor throw.
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(action));
        }


    }
}
