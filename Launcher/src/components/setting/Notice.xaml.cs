/*
 * Lets the user edit a list of at most five notice texts, held in a NoticeCollection and seeded
 * from the store's "notice" config. On load, the collection copies that config's "data" array and
 * becomes the list's item source. Add, remove and key-up handlers then change the collection in
 * place. Saving writes the texts as a CryptoUtil-encoded JSON object to resources\notice.xs under
 * App.CustomPath, then reads the file back and dispatches its contents as the new "notice" config.
 */
using Launcher.src.collection.notice;
using Launcher.src.redux.action.common;
using Launcher.src.redux.state;
using Launcher.src.utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Launcher.src.components.setting
{
    /// <summary>
    /// Interaction logic for notice.xaml
    /// </summary>
    public partial class Notice : UserControl
    {
        private NoticeCollection collection = new NoticeCollection();

        private void RenderToList(State state)
        {
            collection.Copy((JArray)state.Common.Config["notice"]["data"]);
        }

        public Notice()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            RenderToList(App.Store.GetState());
            // The collection is filled before it is bound, so the list shows the loaded notices as
            // soon as it appears.
            NoticeList.ItemsSource = collection;
        }

        private void AddBtn_Click(object sender, RoutedEventArgs e)
        {
            // With four items one more add is allowed; at five a message box is shown and nothing
            // is added.
            if (collection.Count >= 5)
            {
                new viewers.MessageBox
                {
                    Title = "항목 추가에 실패하였습니다.",
                    Content = "최대 항목 개수를 초과하여 공지사항을 추가할 수 없습니다.",
                }.Show();
                return;
            }
            // Index is the count before the add, so it can repeat after removals: with Index 0, 1
            // and 2, removing 0 and adding gives a second 2.
            collection.Add(new NoticeItem
            {
                Index = collection.Count,
            });
        }

        private void SaveBtn_Click(object sender, RoutedEventArgs e)
        {
            var jobject = new JObject();
            var jarray = new JArray();

            foreach(var item in collection)
            {
                // Only Text is stored, in collection order; Index is not saved.
                jarray.Add(item.Text);
            }

            jobject.Add("data", jarray);

            File.WriteAllText(Path.Combine(App.CustomPath, "resources\\notice.xs"), CryptoUtil.Encode(jobject.ToString()));

            // The dispatched config is decoded from the file just written, so the store holds
            // exactly what was persisted.
            App.Store.Dispatch(CommonAction.ChangeConfig("notice", JsonConvert.DeserializeObject<JObject>(
                CryptoUtil.Decode(File.ReadAllText(Path.Combine(App.CustomPath, "resources\\notice.xs"))))));
        }

        private void RemoveBtn_Click(object sender, RoutedEventArgs e)
        {
            if(sender is Button btn)
            {
                // The button's DataContext is the item of its row, so the removed notice is that
                // row's own notice.
                if(btn.DataContext is NoticeItem notice)
                {
                    collection.Remove(notice);
                }
            }
        }

        private void NoticeText_KeyUp(object sender, KeyEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                try
                {
                    // The edit lands on the TextBox's own item, not on collection[Index]: a
                    // removal does not renumber Index.
                    // The TextBox binding is OneWay, so typed text reaches the item only through
                    // this handler.
                    ((NoticeItem)textBox.DataContext).Text = textBox.Text;
                } catch { }
            }
        }
    }
}
