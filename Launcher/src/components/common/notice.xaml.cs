/*
 * Displays the notice list from the store config with theme colors. Initialize first lets
 * RenderIcon load the logo and colors, then builds numbered NoticeItem rows from "notice.data". A
 * store subscription rebuilds the list when the config object changes, and refreshes the logo and
 * colors when the icon or color setting changes.
 */
using Launcher.src.redux.state;
using Launcher.src.utils;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Collections.Immutable;
using System.Windows.Threading;

namespace Launcher.src.components.common
{
    /// <summary>
    /// Notice.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Notice : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Last seen values. The subscriber compares icon and color by value and config by
        /// reference to decide what to redo.
        /// </summary>
        private int icon;
        private int color;
        private ImmutableDictionary<string, JObject> config;

        public string Color { get; set; }
        public string FColor { get; set; }
        public string IColor { get; set; }

        public Notice()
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

        private void Initialize(State state)
        {
            // RenderIcon must run first: each row copies the current IColor and Color, so the rows
            // take this state's colors.
            RenderIcon(state);

            config = state.Common.Config;
            JArray arr = (JArray)config["notice"]["data"];
            List<NoticeItem> list = new List<NoticeItem>();
            // Numbers are 1-based strings, so the first notice shows Index "1".
            for(int i=0; i<arr.Count; i++)
            {
                list.Add(new NoticeItem() { Index = (i + 1).ToString(), Text = (string)arr[i], IColor = IColor, Color = Color });
            }

            NoticeList.ItemsSource = list;
        }

        private void RenderIcon(State state)
        {
            icon = state.Common.Icon;
            // The logo is set later, at background priority, on the control's dispatcher, while
            // the color properties below are updated right away.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => NoticeLogo.Source = Helper.GetImageFromState(state, "image:right_ic_noti")));

            color = state.Common.Color;
            Color = state.Common.Config["color"]["ncColor"].ToString();
            FColor = state.Common.Config["color"]["nfColor"].ToString();
            IColor = state.Common.Config["color"]["nnColor"].ToString();

            OnPropertyChanged("Color");
            OnPropertyChanged("FColor");
            OnPropertyChanged("IColor");
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataContext = this;
             Initialize(App.Store.GetState());
            App.Store.Subscribe((State state) =>
            {
                // This is a reference comparison, so a new config object triggers a full rebuild
                // even if its content is equal. Initialize also updates icon and color, so the
                // check below then does not repeat RenderIcon.
                if (state.Common.Config != config)
                {
                    Initialize(state);
                }
                
                if(state.Common.Icon != icon || state.Common.Color != color)
                {
                    RenderIcon(state);
                }
            });
        }

        private class NoticeItem
        {
            public string Index { get; set; }
            public string Text { get; set; }
            public string IColor { get; set; }
            public string Color { get; set; }
        }

    }
}
