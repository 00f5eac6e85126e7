/*
 * Shows a larger category filter that adds two platform toggles (the Steam and mobile images)
 * beside the category list, all feeding the store's filter. RenderToList builds items as the small
 * Category control does, but uses an entry's own icon and iconPress images when it has an "icon"
 * key. It binds the list only while FilterType is CATEGORY. Selection is exclusive: clicking an
 * item first clears every other selected item and any pressed platform through ResetList, then
 * toggles the clicked one. Each platform image keeps its state in Tag as "Normal" or "Press". The
 * store subscription re-renders on theme changes, clears on CategoryClear/AllClear, releases
 * platforms when the filter is empty and binds the list on CategoryInit.
 */
using Launcher.src.components.util;
using Launcher.src.redux.action.game;
using Launcher.src.redux.state;
using Launcher.src.redux.state.game;
using Launcher.src.utils;
using Newtonsoft.Json.Linq;
using Redux;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Launcher.src.components.common
{
    /// <summary>
    /// categorylarge.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CategoryLarge : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Theme values from the last render; the subscription re-renders only when one of these
        /// differs from the new state.
        /// </summary>
        private int icon;
        private int color;
        private string graphicColor;
        private ImmutableDictionary<string, JObject> config;
        private List<CategoryItem> list;

        public string Color { get; set; }

        public string TColor { get; set; }

        public CategoryLarge()
        {
            InitializeComponent();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }

        void RenderToList(State state)
        {
            icon = state.Common.Icon;
            color = state.Common.Color;
            graphicColor = state.Common.GraphicColor;
            this.config = state.Common.Config;
            this.Color = state.Common.Config["color"]["ctColor"].ToString();
            this.TColor = state.Common.Config["color"]["cfColor"].ToString();
            OnPropertyChanged("Color");
            OnPropertyChanged("TColor");

            JArray category = (JArray)config["category"]["data"];
            this.list = new List<CategoryItem>();
            for (int i = 0; i < category.Count; i++)
            {
                if (Convert.ToBoolean(category[i]["isShow"]))
                {
                    // Entries without an "icon" key use the shared check images; otherwise the
                    // keys are built from the entry, so icon "abc" and iconPress "abc_p" give
                    // "image:abc" and "image:abc_p".
                    if (JsonUtil.HasKey((JObject)category[i], "icon") == false)
                    {
                        this.list.Add(new CategoryItem()
                        {
                            Index = i,
                            Id = 0,
                            Color = this.Color,
                            Name = (string)category[i]["name"],
                            Src = Helper.GetImageFromState(state, "image:check_normal"),
                            ClickSrc = Helper.GetImageFromState(state, "image:check_orange"),
                        });
                    }
                    else
                    {
                        this.list.Add(new CategoryItem()
                        {
                            Index = i,
                            Id = 0,
                            Color = this.Color,
                            Name = (string)category[i]["name"],
                            Src = Helper.GetImageFromState(state, string.Format("image:{0}", category[i]["icon"])),
                            ClickSrc = Helper.GetImageFromState(state, string.Format("image:{0}", category[i]["iconPress"])),
                        });
                    }
                }
            }
            // The list is always rebuilt, but it is bound only in CATEGORY mode; in other modes it
            // waits in this.list until a CategoryInit notification binds it.
            if(state.Game.FilterType == redux.state.game.FilterType.CATEGORY)
            {
                this.Categories.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    this.Categories.ItemsSource = this.list;
                }));
            }           
            // Redraws both platform images as pressed or normal by their Tag. Invoke blocks until the
            // dispatcher runs the delegate, and any failure from the image lookup is swallowed.
            this.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    SteamImg.Source = Helper.GetImageFromState(state, "Press".Equals(SteamImg.Tag) ? "image:steam_pre" : "image:steam");
                    MobileImg.Source = Helper.GetImageFromState(state, "Press".Equals(MobileImg.Tag) ? "image:mobile_pre" : "image:mobile");
                }
                catch { }
            }), DispatcherPriority.Background);
        }

        /// <summary>
        /// Deselects every selected item except target; each deselection dispatches its own
        /// Category false event. A null target, passed when a platform is pressed, clears them all.
        /// </summary>
        private void ResetList(CategoryItem target)
        {
            List<CategoryItem> categories = this.Categories.ItemsSource as List<CategoryItem>;
            if (categories != null)
            {
                // The count is taken before the loop below deselects anything, so UtilityClear is
                // sent only when nothing was selected at the time of the click.
                if(categories.FindAll(category => category.IsSelected).Count == 0)
                {
                    App.Store.Dispatch(GameAction.FilterAllEvent("UtilityClear"));
                }

                categories.ForEach((CategoryItem category) =>
                {
                    if (category != target && category.IsSelected)
                    {
                        category.IsSelected = false;
                    }
                });
            }

            // A category click also releases any pressed platform image, which keeps platforms and
            // categories mutually exclusive.
            EtcClear();
        }

        #region 이벤트 핸들러
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {                       
            // XAML bindings resolve against this control, including Color and TColor.
            this.DataContext = this;
            RenderToList(App.Store.GetState());

            App.Store.Subscribe((state) =>
            {
                // Color 초기화
                if (state.Common.Icon != icon || state.Common.Color != color || state.Common.GraphicColor != graphicColor)
                {
                    this.RenderToList(state);
                }

                // 선택된 카테고리 항목 초기화
                if ((state.Game.FilterAction == "CategoryClear" && state.Game.FilterType == FilterType.CATEGORY) ||
                    (state.Game.FilterAction == "AllClear" && state.Game.FilterType == FilterType.CATEGORY))
                {
                    // ItemsSource is null if the list was never bound (FilterType was not
                    // CATEGORY), and then only the platforms are cleared.
                    List<CategoryItem> categories = this.Categories.ItemsSource as List<CategoryItem>;
                    if (categories != null)
                    {
                        categories.ForEach((CategoryItem category) =>
                        {
                            if (category.IsSelected)
                            {
                                category.IsSelected = false;
                            }
                        });
                    }
                    EtcClear();
                    // Resetting FilterAction on the state stops later notifications from repeating
                    // the clear.
                    state.Game.FilterAction = "None";
                }

                // An empty filter also releases any pressed platform image, so the images match
                // the store.
                if (state.Game.Filter.Count <= 0)
                {
                    EtcClear();
                }

                // This binds the list that RenderToList built while FilterType was not CATEGORY,
                // and it runs once per CategoryInit because FilterAction is reset.
                if (state.Game.FilterAction == "CategoryInit" && state.Game.FilterType == FilterType.CATEGORY)
                {
                    this.Categories.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                    {
                        this.Categories.ItemsSource = this.list;
                    }));
                    state.Game.FilterAction = "None";
                }
            });
        }

        private void CategoryPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            CategoryItem item = (sender as StackPanel).DataContext as CategoryItem;
            // ResetList runs before the toggle, so other items are cleared first; clicking an
            // already selected item then turns it off.
            ResetList(item);
            item.IsSelected = !item.IsSelected;
        }

        #region 기타 관리
        /// <summary>
        /// Releases each platform image whose Tag is "Press" by passing it to EtcCategoryAction,
        /// which restores the normal image and dispatches a Platform false event. Invoke waits for
        /// the dispatcher, so both images are handled before this returns.
        /// </summary>
        private void EtcClear()
        {
            Image[] etcs = new Image[] 
            {
                SteamImg,
                MobileImg
            };

            for (int i = 0; i < etcs.Length; i++)
            {
                Image etc = etcs[i];
                this.Dispatcher.Invoke(new Action(() =>
                {
                    if (etc.Tag != null && etc.Tag.Equals("Press"))
                    {
                        EtcCategoryAction(etc, etc.Tag.ToString());
                    }
                }), DispatcherPriority.Background);
            }
        }

        /// <summary>
        /// Tag holds the current state: "Normal" presses the image and "Press" releases it, and any
        /// other value does nothing. On press, ResetList(null) clears all categories and the other
        /// platform, because the clicked image is still tagged "Normal" at that point and EtcClear
        /// skips it.
        /// </summary>
        private void EtcCategoryAction(Image image, string tag)
        {
            State state = App.Store.GetState();
            switch (tag)
            {
                case "Normal":
                    {
                        // 다른 이미지 정리
                        ResetList(null);

                        string name = string.Empty;
                        // Any image other than SteamImg is treated as the mobile toggle.
                        if (image == SteamImg)
                        {
                            name = "스팀";
                            SteamImg.Source = Helper.GetImageFromState(state, "image:steam_pre");
                        }
                        else
                        {
                            name = "모바일";
                            MobileImg.Source = Helper.GetImageFromState(state, "image:mobile_pre");
                        }

                        // Tag changes before the dispatch, so the subscription's EtcClear already
                        // sees the new state during that notification.
                        image.Tag = "Press";
                        App.Store.Dispatch(GameAction.FilterEvent("Platform", name, true));
                        
                        break;
                    }
                case "Press":
                    {
                        string name = string.Empty;
                        if (image == SteamImg)
                        {
                            name = "스팀";
                            SteamImg.Source = Helper.GetImageFromState(state, "image:steam");
                        }
                        else
                        {
                            name = "모바일";
                            MobileImg.Source = Helper.GetImageFromState(state, "image:mobile");
                        }

                        // With Tag already "Normal", a nested EtcClear run by this dispatch's
                        // notification skips this image, so the release is not repeated.
                        image.Tag = "Normal";
                        App.Store.Dispatch(GameAction.FilterEvent("Platform", name, false));
                        break;
                    }
            }
        }

        private void EtcCategory_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Image image = sender as Image;
            if (image != null)
            {
                string tag = image.Tag.ToString();
                // The current Tag is passed as the state to flip; an empty Tag leaves the image
                // untouched.
                if (tag != string.Empty)
                {
                    EtcCategoryAction(image, tag);
                }
            }
        }
        #endregion
        #endregion

        #region 멤버 클래스
        /// <summary>
        /// Same row model as in Category; the IsSelected setter dispatches a Category event on
        /// every assignment, even when the value is unchanged.
        /// </summary>
        private class CategoryItem : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            private bool isSelected;

            public int Index { get; set; }

            public int Id { get; set; }
            public string Name { get; set; }

            public string Color { get; set; }

            public bool IsShow { get; set; }

            public bool IsSelected
            {
                get { return isSelected; }
                set
                {
                    isSelected = value;
                    App.Store.Dispatch(GameAction.FilterEvent("Category", Name, isSelected));
                    // Nothing may be listening before the item is bound, so the event is raised
                    // only when a handler exists.
                    if(PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
                }
            }

            public ImageSource Src { get; set; }
            public ImageSource ClickSrc { get; set; }
        }
        #endregion
    }
}
