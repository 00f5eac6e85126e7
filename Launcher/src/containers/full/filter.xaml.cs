/*
 * Switches the full-size filter panel between an all view and a category view, following
 * state.Game.FilterType from the store. The Type setter reloads the category button images from
 * the current theme and rearranges the section panels. In ALL the Platform, Category, Publisher
 * and Utility sections are shown; in CATEGORY only CategoryLarge and Utility are. The toggle click
 * only dispatches actions, and the store subscription then sets Type from the new state.
 */
using ICSharpCode.SharpZipLib.Zip;
using Launcher.src.components.full;
using Launcher.src.redux.action.game;
using Launcher.src.redux.state;
using Launcher.src.redux.state.game;
using Launcher.src.utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using RestSharp.Deserializers;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Launcher.src.containers.full
{
    /// <summary>
    /// filter.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Filter : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Theme file last applied. A new reference in the store makes the subscription rerun
        /// Initialize, which reloads the button images through the Type setter.
        /// </summary>
        private Dictionary<string, object> config;
    
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void Initialize(State state)
        {
            this.Type = state.Game.FilterType;
            config = state.Common.ThemeFile;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Initialize(App.Store.GetState());
            App.Store.Subscribe((state) =>
            {
                if (state.Common.ThemeFile != config)
                {
                    Initialize(state);
                }
                if (state.Game.FilterType != _type)
                {
                    this.Type = state.Game.FilterType;
                }
            });
        }

        /// <summary>
        /// Cached filter type, which the subscription compares with the store so it only runs the
        /// setter on a change.
        /// </summary>
        private FilterType _type;
        /// <summary>
        /// A value other than ALL or CATEGORY only reloads the button images and raises the
        /// notification, leaving the sections and their margins as they were.
        /// </summary>
        public FilterType Type
        {
            get { return _type; }
            set { 
                this._type = value;
                State state = App.Store.GetState();
                CategoryBtn1.Source = Helper.GetImageFromState(state, "image:catagories_btn");
                CategoryBtn2.Source = Helper.GetImageFromState(state, "image:catagories_btn2");
                switch (value) 
                {
                    case FilterType.ALL:
                        try
                        {
                            CategoryBackImg.Source = null;
                            CategoryBtn1.Visibility = Visibility.Collapsed;
                            CategoryBtn2.Visibility = Visibility.Visible;
                        }
                        catch { }
                        Platform.Visibility = Visibility.Visible;
                        CategoryLarge.Visibility = Visibility.Collapsed;
                        Category.Visibility = Visibility.Visible;
                        Publisher.Visibility = Visibility.Visible;
                        Utility.Visibility = Visibility.Visible;
                        // Utility's top margin is set in both views, 15 here and 6 in the category
                        // view, so switching back and forth always restores it. CategoryLarge's
                        // margin set in CATEGORY is not reset here, because this view collapses
                        // it.
                        Utility.Margin = new Thickness(0, 15, 0, 0);
                        break;
                    case FilterType.CATEGORY:
                        try
                        {
                            CategoryBackImg.Source = Helper.GetImageFromState(state, "image:catagories");
                            CategoryBtn1.Visibility = Visibility.Visible;
                            CategoryBtn2.Visibility = Visibility.Collapsed;
                        }
                        catch { }
                        Platform.Visibility = Visibility.Collapsed;
                        CategoryLarge.Visibility = Visibility.Visible;
                        CategoryLarge.Margin = new Thickness(0, -5, 0, 0);
                        Category.Visibility = Visibility.Collapsed;
                        Publisher.Visibility = Visibility.Collapsed;
                        Utility.Visibility = Visibility.Visible;
                        Utility.Margin = new Thickness(0, 6, 0, 0);
                        break;
                } 
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("Type"));
                } 
            }
        }

        public Filter() {
            InitializeComponent();
        }

        /// <summary>
        /// Clears the category filters, then flips the filter type and dispatches the matching init
        /// event: ALL goes to CATEGORY with CategoryInit, and CATEGORY goes to ALL with
        /// PlatformInit. It reads the cached _type, so it toggles from whatever the store last set.
        /// </summary>
        private void FilterType_Click(object sender, EventArgs e)
        {
            App.Store.Dispatch(GameAction.FilterAllEvent(GameFilter.CategoryClear));
            if (this._type == FilterType.ALL)
            {
                App.Store.Dispatch(GameAction.ChangeFilterType(FilterType.CATEGORY));
                App.Store.Dispatch(GameAction.FilterAllEvent(GameFilter.CategoryInit));
            }
            else if (this._type == FilterType.CATEGORY)
            {
                App.Store.Dispatch(GameAction.ChangeFilterType(FilterType.ALL));
                App.Store.Dispatch(GameAction.FilterAllEvent(GameFilter.PlatformInit));
            }
        }
    }
}
