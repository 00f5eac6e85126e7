/*
 * Shows the configured categories as a toggle list that is kept in step with the app's Redux
 * store. RenderToList reads two colors and the "category"/"data" array from the store's config. It
 * then builds one CategoryItem for each entry whose isShow is true and binds the list through the
 * dispatcher. The store subscription rebuilds the list only when the icon, color or graphic color
 * changes, and it clears every selection on AllClear with FilterType ALL. Every selection change
 * goes through the IsSelected setter, which dispatches a Category filter event, so clicks and
 * clears reach the store the same way.
 */
using Launcher.src.utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Launcher.src.redux.state;
using Newtonsoft.Json.Bson;
using Launcher.src.redux.action.game;
using Redux;

namespace Launcher.src.components.common
{
    /// <summary>
    /// category.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Category : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Snapshot of the theme values last rendered; the store subscription compares the incoming
        /// state with these to decide whether to rebuild.
        /// </summary>
        private int icon;
        private int color;
        private string graphicColor;
        private ImmutableDictionary<string, JObject> config;
        private List<CategoryItem> list;

        public string Color { get; set; }

        public string TColor { get; set; }

        public Category()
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
            // The config must hold "color" with "ctColor" and "cfColor"; if either entry is
            // missing, this line throws.
            this.Color = state.Common.Config["color"]["ctColor"].ToString();
            this.TColor = state.Common.Config["color"]["cfColor"].ToString();
            // Color and TColor are auto-properties, so the change has to be announced by hand for
            // the XAML bindings on this control to refresh.
            OnPropertyChanged("Color");
            OnPropertyChanged("TColor");

            // Index keeps the entry's position in the full array, hidden ones included; with entry
            // 1 hidden, the list holds Index 0 and 2.
            JArray category = (JArray)config["category"]["data"];
            this.list = new List<CategoryItem>();
            for (int i = 0; i < category.Count; i++)
            {
                // A missing isShow gives a null token, which Convert.ToBoolean turns into false,
                // so the entry stays hidden.
                if (Convert.ToBoolean(category[i]["isShow"]))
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
            }
            // A fresh List is bound at Background priority, so ItemsSource stays null until the
            // dispatcher runs this delegate.
            this.Categories.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                this.Categories.ItemsSource = this.list;
            }));
        }
        #region 이벤트 핸들러
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Bindings in the XAML resolve Color, TColor and the handlers against this control
            // itself.
            this.DataContext = this;
            RenderToList(App.Store.GetState());

            // The callback runs after every dispatch, including the filter events sent by
            // CategoryItem, so it only re-renders when a theme value differs from the snapshot.
            App.Store.Subscribe((state) =>
            {
                if (state.Common.Icon != icon || state.Common.Color != color || state.Common.GraphicColor != graphicColor)
                {
                    this.RenderToList(state);
                }
                // On AllClear with FilterType ALL, every selected item is cleared, and each clear
                // dispatches its own Category event through the setter. FilterAction is then
                // written back as "None" on the state so later notifications do not repeat the
                // clear.
                if (state.Game.FilterAction == "AllClear" && state.Game.FilterType == redux.state.game.FilterType.ALL)
                {
                    // ItemsSource is still null if the deferred binding from RenderToList has not
                    // run yet, and then there is nothing to clear.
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
                    state.Game.FilterAction = "None";
                }
            });
        }

        private void CategoryPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The clicked panel's DataContext is the bound CategoryItem; flipping IsSelected
            // dispatches the matching filter event.
            CategoryItem item = (sender as StackPanel).DataContext as CategoryItem;
            item.IsSelected = !item.IsSelected;
        }
        #endregion

        #region 멤버 클래스
        /// <summary>
        /// Row model for one category; Index, Id and IsShow are set or kept but not read in this
        /// control.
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
                    // The store gets the new selection before the bindings are told, and it gets
                    // it on every assignment, even when the value is unchanged.
                    isSelected = value;
                    App.Store.Dispatch(GameAction.FilterEvent("Category", Name, isSelected));
                    PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
                }
            }

            public ImageSource Src { get; set; }
            public ImageSource ClickSrc { get; set; }
        }
        #endregion
    }
}
