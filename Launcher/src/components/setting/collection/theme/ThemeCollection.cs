/*
 * Observable list of ThemeItem entries for binding.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Launcher.src.components.setting.collection.theme
{
    public class ThemeCollection : ObservableCollection<ThemeItem>
    {
        private void OnChanged(NotifyCollectionChangedAction action)
        {
            // Args with only an action are valid for Reset; other actions make the constructor
            // throw.
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(action));
        }
    }
}
