/*
 * Shows three fixed utility buttons (messenger, documents, TV) whose normal and selected images
 * come from the store for the current theme. After load it listens to the store: a theme change
 * rebuilds the buttons, and a FilterAction of UtilityClear or AllClear deselects them all and sets
 * the action back to None. Clicking a button toggles it while keeping at most one selected, and
 * selecting one while none is selected first asks the store to clear the platform or category
 * filter.
 */
using Launcher.src.redux.action.game;
using Launcher.src.utils;
using Redux.action;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using UtilityItem = Launcher.src.collection.utility.UtilityItem;
using UtilityCollection = Launcher.src.collection.utility.UtilityCollection;
using State = Launcher.src.redux.state.State;

namespace Launcher.src.components.bottom
{
    /// <summary>
    /// Utility.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Utility
    {
        /// <summary>
        /// Theme used by the last render; the store subscription compares against it to rebuild
        /// only on a real change.
        /// </summary>
        private string theme;

        private void RenderToIcon()
        {
            State state = App.Store.GetState();
            this.theme = state.Common.Theme;
            var list = new List<UtilityItem>();

            list.Add(new UtilityItem
            {
                Text = "메신저",
                Src = Helper.GetImageFromState(state, "image:btn_message"),
                SelectedSrc = Helper.GetImageFromState(state, "image:btn_message_pre")
            });

            list.Add(new UtilityItem
            {
                Text = "문서",
                Src = Helper.GetImageFromState(state, "image:btn_paper"),
                SelectedSrc = Helper.GetImageFromState(state, "image:btn_paper_pre")
            });

            list.Add(new UtilityItem
            {
                Text = "TV 보기",
                Src = Helper.GetImageFromState(state, "image:btn_tv"),
                SelectedSrc = Helper.GetImageFromState(state, "image:btn_tv_pre")
            });

            _col.Copy(list);
        }
        private readonly UtilityCollection _col = new UtilityCollection();
        public Utility()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            UtilityControl.ItemsSource = _col;
            RenderToIcon();
            App.Store.Subscribe((State state) =>
            {
                if(state.Common.Theme != this.theme) {
                    RenderToIcon();
                }

                if(state.Game.FilterAction == "UtilityClear" || state.Game.FilterAction == "AllClear")
                {
                    _col.ToList().ForEach((UtilityItem util) =>
                    {
                        if (util.IsSelected) {
                            util.IsSelected = false;
                        }
                    });
                    // Writing None into the state object keeps later notifications from clearing
                    // the selection again until a new clear action arrives.
                    state.Game.FilterAction = "None";
                }
            });
        }

        private void UtilityItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The sender must be an Image whose DataContext is a UtilityItem; the direct casts
            // throw otherwise.
            System.Windows.Controls.Image image = (System.Windows.Controls.Image)sender;
            UtilityItem item = (UtilityItem)image.DataContext;
            State state = App.Store.GetState();
            if (!item.IsSelected)
            {
                List<UtilityItem> list = _col.ToList();
                
                // Only a selection made while nothing is selected dispatches a clear:
                // PlatformClear under FilterType.ALL, CategoryClear otherwise.
                if (list.FindAll(util => util.IsSelected).Count == 0) {
                    if(state.Game.FilterType == Launcher.src.redux.state.game.FilterType.ALL){
                        App.Store.Dispatch(GameAction.FilterAllEvent("PlatformClear"));
                    }else{
                        App.Store.Dispatch(GameAction.FilterAllEvent("CategoryClear"));
                    }
                }

                list.ForEach((UtilityItem util) =>
                {
                    if (util != item && util.IsSelected)
                    {
                        util.IsSelected = false;
                    }
                });
            }
            // Toggles the clicked item: with A selected, clicking B clears A and selects B with no
            // dispatch, while clicking A again only deselects it.
            item.IsSelected = !item.IsSelected;
        }
    }
}
