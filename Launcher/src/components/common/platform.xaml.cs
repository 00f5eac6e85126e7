/*
 * Shows the platform filter list built from the store config's "platform.data" and keeps it in
 * step with the store. RenderToList creates one PlatformItem per entry, with its first selection
 * taken from the entry's checked flag, and assigns the list on the UI dispatcher. Clicking an
 * unselected row deselects the others, and each real change of IsSelected dispatches a Platform
 * filter event. The store subscription re-renders on theme changes and deselects all rows on
 * PlatformClear or PlatformInit while the filter type is ALL.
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
using Newtonsoft.Json.Linq;
using Launcher.src.utils;
using System.Collections.Immutable;
using System.Windows.Threading;
using Launcher.src.redux.action.game;

namespace Launcher.src.components.common
{
    /// <summary>
    /// Platform.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Platform : UserControl, INotifyPropertyChanged
    {
        public string Color { get; set; }
        public string TColor { get; set; }

        /// <summary>
        /// Last seen theme values; the subscriber compares them with each new state to decide
        /// whether to rebuild the list.
        /// </summary>
        private int color;
        private int icon;
        private string graphicColor;

        private ImmutableDictionary<string, JObject> config;

        private List<PlatformItem> list;

        public Platform()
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

        /// <summary>
        /// 플랫폼 목록을 뿌려준다
        /// </summary>
        /// <param name="state"></param>
        private void RenderToList(State state)
        {
            icon = state.Common.Icon;
            config = state.Common.Config;
            graphicColor = state.Common.GraphicColor;
            color = state.Common.Color;

            Color = state.Common.Config["color"]["ctColor"].ToString();
            TColor = state.Common.Config["color"]["cfColor"].ToString();

            OnPropertyChanged("Color");
            OnPropertyChanged("TColor");
            JArray arr = (JArray)config["platform"]["data"];

            list = new List<PlatformItem>();
            // Every entry is listed, with no isShow check here. The pressed image name is the logo
            // name plus "_pre": logo "a" gives "image:a" and "image:a_pre".
            for (int i = 0; i < arr.Count; i++)
            {
                bool check = (bool)arr[i]["checked"];
                string logo = (string)arr[i]["logo"];
                // The constructor writes the backing field directly, so entries marked checked
                // start selected without dispatching a filter event.
                list.Add(new PlatformItem(check)
                {
                    Index = i,
                    Id = 0,
                    Name = (string)arr[i]["name"],
                    Src = Helper.GetImageFromState(state, "image:"+logo),
                    ClickSrc = Helper.GetImageFromState(state, "image:" + logo + "_pre")
                });
            }

            //UI 쓰레드에서 리스트 엎어주기
            Platforms.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => Platforms.ItemsSource = list));
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataContext = this;
            RenderToList(App.Store.GetState());

            App.Store.Subscribe((State state) =>
            {
                // A rebuild creates new items from config, so selections made by clicking are
                // replaced by the checked values.
                if (state.Common.Icon != icon || state.Common.Color != color || state.Common.GraphicColor != graphicColor)
                {
                    RenderToList(state);
                }

                // PlatformClear and PlatformInit are handled alike. Each selected row is
                // deselected, which dispatches a removal, and the action is reset to None so it is
                // not handled twice.
                if(state.Game.FilterAction == "PlatformClear" && state.Game.FilterType == redux.state.game.FilterType.ALL)
                {
                    var items = Platforms.ItemsSource as List<PlatformItem>;
                    items.ForEach(platform => {
                        if (platform.IsSelected == true)
                            platform.IsSelected = false;
                    });
                    state.Game.FilterAction = "None";
                }

                if (state.Game.FilterAction == "PlatformInit" && state.Game.FilterType == redux.state.game.FilterType.ALL)
                {
                    var items = Platforms.ItemsSource as List<PlatformItem>;
                    items.ForEach(platform => {
                        if (platform.IsSelected == true)
                            platform.IsSelected = false;
                    });
                    state.Game.FilterAction = "None";
                }
            });
        }

        private void PlatformPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Grid panel = (Grid)sender;

            PlatformItem item = (PlatformItem)panel.DataContext;

            var items = Platforms.ItemsSource as List<PlatformItem>;
            // This runs only when selecting a row that is not selected. If nothing was selected,
            // UtilityClear is dispatched first, then every other selected row is deselected.
            // Clicking the selected row skips this block and just deselects it.
            if (items != null && item.IsSelected == false)
            {
                if (items.FindAll(platform => platform.IsSelected == true).Count == 0)
                {
                    App.Store.Dispatch(GameAction.FilterAllEvent("UtilityClear"));
                }
                items.ForEach(platform =>
                {
                    if (platform != item)
                    {
                        if (platform.IsSelected == true)
                        {
                            platform.IsSelected = false;
                        }
                    }
                });
            }

            item.IsSelected = !item.IsSelected;
        }

        private class PlatformItem : INotifyPropertyChanged
        {
            public int Index { get; set; }
            public int Id { get; set; }

            /// <summary>
            /// Backing field for IsSelected; writing it directly skips the store dispatch and the
            /// change notification.
            /// </summary>
            public bool isSelected;
            public PlatformItem(bool select)
            {
                isSelected = select;
            }

            public string Name { get; set; }
            public bool IsSelected 
            {
                get
                {
                    return isSelected;
                }
                set
                {
                    // Dispatches and notifies only on a real change, so setting false on an
                    // unselected row sends nothing.
                    if(isSelected != value )
                    {
                        isSelected = value;
                        App.Store.Dispatch(GameAction.FilterEvent("Platform", Name, isSelected, false));
                        if (PropertyChanged != null)
                        {
                            PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
                        }
                    }
                }
            }
            public ImageSource Src { get; set; }
            public ImageSource ClickSrc { get; set; }

            public event PropertyChangedEventHandler PropertyChanged;
        }
    }
}
