/*
 * Shows the category filter list and two extra toggle images (Steam and mobile), built from the
 * store's config and kept in step with store updates. RenderToList reads colors and the
 * "category.data" array into CategoryItem rows. Clicking a row goes through ResetList, so at most
 * one category stays selected, and every IsSelected assignment dispatches a Category filter event.
 * The two images switch between "Normal" and "Press" tags through EtcCategoryAction, which
 * dispatches Platform filter events, and EtcClear releases whichever image is pressed. The store
 * subscription set up in UserControl_Loaded re-renders on theme changes and answers the clear and
 * init filter actions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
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
using Launcher.src.redux.action.game;

namespace Launcher.src.components.common
{
    /// <summary>
    /// CategoryLargeB.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CategoryLargeB : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Last seen theme values; the store subscriber compares them with each new state to decide
        /// whether RenderToList must run again.
        /// </summary>
        private int icon;
        private int color;
        private string graphicColor;
        private ImmutableDictionary<string, JObject> config;

        /// <summary>
        /// Bound from XAML through DataContext = this. These are set from config color.ctColor and
        /// color.cfColor and then announced with OnPropertyChanged, because the auto-properties
        /// raise nothing themselves.
        /// </summary>
        public string Color { get; set; }
        public string TColor { get; set; }
        /// <summary>
        /// Rows built by the last RenderToList. They are kept even when not shown, so a later
        /// CategoryInit action can assign them to Categories.
        /// </summary>
        private List<CategoryItem> list;

        public CategoryLargeB()
        {
            InitializeComponent();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the named property. Copying the delegate to a local first
        /// means a handler removed in between cannot cause a null call.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// 게임 목록을 뿌려준다.
        /// </summary>
        /// <param name="state"></param>
        private void RenderToList(State state)
        {
            // These are stored first so the subscriber's change check compares against the values
            // this render used.
            icon = state.Common.Icon;
            color = state.Common.Color;
            graphicColor = state.Common.GraphicColor;
            config = state.Common.Config;

            Color = config["color"]["ctColor"].ToString();
            TColor = config["color"]["cfColor"].ToString();

            OnPropertyChanged("Color");
            OnPropertyChanged("TColor");

            // Each entry is read for isShow and name, plus the optional icon and iconPress keys.
            JArray arr = (JArray)config["category"]["data"];

            list = new List<CategoryItem>();
            // Index keeps the position in the config array, so hidden entries leave gaps. With
            // isShow false only at position 1, the rows get Index 0, 2, 3 and so on.
            for (int i = 0; i < arr.Count; i++)
            {
                if (Convert.ToBoolean(arr[i]["isShow"]))
                {
                    // Entries without an icon key fall back to the generic check images. The
                    // continue skips the icon-based add below, so each shown entry is added once.
                    if(!JsonUtil.HasKey((JObject)arr[i], "icon"))
                    {
                        list.Add(new CategoryItem()
                        {
                            Index = i,
                            Id = 0,
                            Color = Color,
                            Name = (string)arr[i]["name"],
                            Src = Helper.GetImageFromState(state, "image:check_normal"),
                            ClickSrc = Helper.GetImageFromState(state, "image:check_orange")
                        });
                        continue;
                    }


                    list.Add(new CategoryItem()
                    {
                        Index = i,
                        Id = 0,
                        Color = Color,
                        Name = (string)arr[i]["name"],
                        Src = Helper.GetImageFromState(state, string.Format("image:{0}", (string)arr[i]["icon"])),
                        ClickSrc = Helper.GetImageFromState(state, string.Format("image:{0}", (string)arr[i]["iconPress"])),
                    });
                }
            }

            // The list is only shown while the filter type is CATEGORY; otherwise it waits in list
            // until a CategoryInit action arrives.
            if (state.Game.FilterType == redux.state.game.FilterType.CATEGORY)
                Categories.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => Categories.ItemsSource = list));

            // Invoke returns only after the images are set. The Tag picks the image, so a pressed
            // toggle keeps its pressed image across re-renders. An exception from the image lookup
            // is swallowed and the old images stay.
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
        /// Prepares a selection change: it deselects every category except target (null deselects
        /// all), then releases the Steam and mobile toggles through EtcClear. If no category is
        /// selected yet, it first dispatches a UtilityClear filter-all event, so the first category
        /// pick clears the other filters.
        /// </summary>
        private void ResetList(CategoryItem target)
        {
            var categories = Categories.ItemsSource as List<CategoryItem>;

            if (categories != null)
            {
                if (categories.FindAll(category => category.IsSelected).Count == 0)
                {
                    App.Store.Dispatch(GameAction.FilterAllEvent("UtilityClear"));
                }
                categories.ForEach(category =>
                {
                    // Each deselect goes through the IsSelected setter, which dispatches a
                    // Category filter event with false for that name.
                    if (category != target)
                    {
                        if (category.IsSelected)
                        {
                            category.IsSelected = false;
                        }
                    }
                });
            }

            EtcClear();
            
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // DataContext is set before RenderToList raises its property changes, so the XAML
            // color bindings resolve against this control.
            DataContext = this;
            RenderToList(App.Store.GetState());

            // Runs on every store update. Each block below checks its own condition, so several of
            // them may fire on one update.
            App.Store.Subscribe((State state) =>
            {
                if (state.Common.Icon != icon || state.Common.Color != color || state.Common.GraphicColor != graphicColor)
                {
                    RenderToList(state);
                }

                // Both CategoryClear and AllClear reset the selection, but only while the filter
                // type is CATEGORY.
                if ((state.Game.FilterAction == "CategoryClear" && state.Game.FilterType == redux.state.game.FilterType.CATEGORY) || 
                    (state.Game.FilterAction == "AllClear" && state.Game.FilterType == redux.state.game.FilterType.CATEGORY))
                {
                    var categories = Categories.ItemsSource as List<CategoryItem>;
                    if (categories != null)
                    {
                        categories.ForEach(category =>
                        {
                            if (category.IsSelected)
                                category.IsSelected = false;
                        });
                    }
                    EtcClear();
                    // Writing None into the state marks the action as handled, so later
                    // notifications do not clear the list again.
                    state.Game.FilterAction = "None";
                }

                // An empty filter set means nothing is filtered, so any pressed Steam or mobile
                // toggle is released to match.
                if (state.Game.Filter.Count <= 0)
                {
                    EtcClear();
                }

                if (state.Game.FilterAction == "CategoryInit" && state.Game.FilterType == redux.state.game.FilterType.CATEGORY)
                {
                    Categories.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => Categories.ItemsSource = list));
                    state.Game.FilterAction = "None";
                }
            });
        }

        private void CategoryPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            StackPanel panel = (StackPanel)sender;
            CategoryItem item = (CategoryItem)panel.DataContext;

            // ResetList runs before the toggle so the other rows are cleared first. Clicking the
            // row that is already selected ends with it deselected, leaving no category selected.
            ResetList(item);

            item.IsSelected = !item.IsSelected;
        }

        /// <summary>
        /// Category 초기화 때 사용 
        /// </summary>
        private void EtcClear()
        {
            // Releases both toggles: any image tagged Press is passed to EtcCategoryAction, which
            // flips it back to Normal and dispatches the matching platform filter removal.
            var images = new Image[] { SteamImg, MobileImg };

            for(var i = 0; i < images.Length; i++)
            {
                var etc = images[i];
                // The closure captures etc, which is a new variable on each iteration, so each
                // action acts on its own image.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    if(etc.Tag != null)
                    {
                        if (etc.Tag.Equals("Press"))
                        {
                            EtcCategoryAction(etc, etc.Tag.ToString());
                        }
                    }
                }), DispatcherPriority.Background);
                
            }
        }

        /// <summary>
        /// 기타 카테고리 변경
        /// </summary>
        /// <param name="image"></param>
        /// <param name="tag"></param>
        private void EtcCategoryAction(Image image, string tag)
        {
            // Toggles one of the two images, with tag giving its current state. Normal presses the
            // image, Press releases it, and any other tag does nothing.
            State state = App.Store.GetState();

            switch (tag)
            {
                case "Normal":
                    {
                        // Pressing clears all categories first. The EtcClear inside ResetList also
                        // releases the other image if it is pressed, so one toggle and a category
                        // are never active together.
                        ResetList(null);
                        string platform = string.Empty;

                        if(image == SteamImg)
                        {
                            platform = "스팀";
                            SteamImg.Source = Helper.GetImageFromState(state, "image:steam_pre");
                        }
                        else
                        {
                            platform = "모바일";
                            MobileImg.Source = Helper.GetImageFromState(state, "image:mobile_pre");
                        }

                        image.Tag = "Press";
                        // true adds the platform filter. The Press branch sends false with the
                        // same platform label to remove it.
                        App.Store.Dispatch(GameAction.FilterEvent("Platform", platform, true, false));

                        break;
                    }
                case "Press":
                    {
                        string platform = string.Empty;

                        if (image == SteamImg)
                        {
                            platform = "스팀";
                            SteamImg.Source = Helper.GetImageFromState(state, "image:steam");
                        }
                        else
                        {
                            platform = "모바일";
                            MobileImg.Source = Helper.GetImageFromState(state, "image:mobile");
                        }

                        image.Tag = "Normal";
                        App.Store.Dispatch(GameAction.FilterEvent("Platform", platform, false, false));

                    }
                    break;
                default:
                    break;
            }
        }

        private void EtcCategory_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only Image senders are handled. The tag string picks the branch in
            // EtcCategoryAction.
            var image = sender as Image;

            if (image != null)
            {

                string tag = image.Tag.ToString();
                if (tag != string.Empty)
                {
                    EtcCategoryAction(image, tag);
                }
            }
        }

        /// <summary>
        /// Row model for one category; changing IsSelected updates both the store and the row's
        /// binding.
        /// </summary>
        private class CategoryItem : INotifyPropertyChanged
        {
            /// <summary>
            /// Index is the position in the config array; Id is set to 0 by both adds in
            /// RenderToList.
            /// </summary>
            public int Index { get; set; }
            public int Id { get; set; }

            private bool isSelected;
            public string Name { get; set; }
            public string Color { get; set; }
            public bool IsShow { get; set; }

            public bool IsSelected 
            {
                get
                {
                    return isSelected;
                }
                set
                {
                    isSelected = value;
                    // Dispatches on every assignment, not only when the value changes.
                    App.Store.Dispatch(GameAction.FilterEvent("Category", Name , isSelected, false));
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
