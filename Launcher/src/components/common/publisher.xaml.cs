/*
 * Shows the publisher filter list from the store config's "publisher.data" entries that have
 * isShow set, each row a check-style toggle. Clicking a row flips only that row, so several
 * publishers can be selected at once. Every IsSelected assignment dispatches a Publisher filter
 * event. The store subscription rebuilds the list when the icon, color or graphic color setting
 * changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Launcher.src.redux.state;
using Launcher.src.utils;
using Newtonsoft.Json.Linq;
using System.Collections.Immutable;
using System.Windows.Threading;
using Launcher.src.redux;
using Launcher.src.redux.action.game;

namespace Launcher.src.components.common
{
    /// <summary>
    /// Publisher.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Publisher : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Last seen theme values; the subscriber rebuilds only when one of them differs from the
        /// new state.
        /// </summary>
        private int icon;
        private int color;
        private string graphicColor;
        private ImmutableDictionary<string, JObject> config;

        public string Color { get; set; }
        public string TColor { get; set; }
        private List<PublisherItem> list;

        

        public Publisher()
        {
            InitializeComponent();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(name));
        }

        private void RenderToList(State state)
        {
            icon = state.Common.Icon;
            config = state.Common.Config;
            graphicColor = state.Common.GraphicColor;
            color = state.Common.Color;

            // Rows copy Color when they are built, so the color must be read before the loop.
            Color = state.Common.Config["color"]["ctColor"].ToString();
            TColor = state.Common.Config["color"]["cfColor"].ToString();

            OnPropertyChanged("Color");
            OnPropertyChanged("TColor");

            JArray arr = (JArray)config["publisher"]["data"];


            list = new List<PublisherItem>();
            // Index is the position in the config array, so hidden entries leave gaps in the Index
            // values.
            for (int i = 0; i < arr.Count; i++)
            {
                if (Convert.ToBoolean(arr[i]["isShow"]))
                {
                    list.Add(new PublisherItem()
                    {
                        Index = i,
                        Id = 0,
                        Color = Color,
                        Name = (string)arr[i]["name"],
                        Src = Helper.GetImageFromState(state, "image:check_normal"),
                        ClickSrc = Helper.GetImageFromState(state, "image:check_blue")
                    });
                }
                    
                
            }

            // A rebuild replaces all rows with new, unselected items. Earlier selections leave the
            // view without any deselect event being dispatched.
            Publishers.ItemsSource = list;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataContext = this;
            RenderToList(App.Store.GetState());

            App.Store.Subscribe((State state) =>
            {
                if (state.Common.Icon != icon || state.Common.Color != color || state.Common.GraphicColor != graphicColor)
                {
                    RenderToList(state);
                }
            });
        }

        private void PublisherPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            StackPanel panel = (StackPanel)sender;
            PublisherItem item = (PublisherItem)panel.DataContext;
            
            // No other row is touched, so selections add up.
            item.IsSelected = !item.IsSelected;
        }

        private class PublisherItem : INotifyPropertyChanged
        {
            public int Index { get; set; }
            public int Id { get; set; }

            private bool isSelected;
            public string Name { get; set; }
            public string Color { get; set; }

            public bool IsSelected
            {
                get
                {
                    return isSelected;
                }
                set
                {
                    // Dispatches on every assignment, whether or not the value changed, and then
                    // notifies the binding.
                    isSelected = value;
                    App.Store.Dispatch(GameAction.FilterEvent("Publisher", Name, isSelected, false));
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
                    }
                }
            }

            public ImageSource Src { get; set; }
            public ImageSource ClickSrc { get; set; }

            public event PropertyChangedEventHandler PropertyChanged;
        }
    }
}
