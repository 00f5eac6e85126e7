/*
 * Observable list of ColorItem entries whose changes are announced to anything bound to it.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Launcher.src.components.setting.collection.color
{
    public class ColorCollection : ObservableCollection<ColorItem>
    {

        /** 変更時のイベントハンドラ **/
        private void OnChanged(NotifyCollectionChangedAction action)
        {
            // Args carrying only an action are valid for Reset; other actions make the constructor
            // throw.
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(action));
        }


    }
}
