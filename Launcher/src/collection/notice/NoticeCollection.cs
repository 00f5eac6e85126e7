using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Launcher.src.collection.notice
{
    public class NoticeCollection : ObservableCollection<NoticeItem>
    {
        private void OnChanged(NotifyCollectionChangedAction action)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action));
        }

        public void Copy(JArray data)
        {
            // Items is changed directly so only one Reset event is raised for the whole refill.
            Items.Clear();
            for (int i = 0; i < data.Count; i++)
            {
                // Index is the position in the array; Text is the element's text, so a string
                // gives its value without quotes.
                Items.Add(new NoticeItem { Index = i, Text = data[i].ToString() });
            }
            OnChanged(NotifyCollectionChangedAction.Reset);
        }
    }
}
