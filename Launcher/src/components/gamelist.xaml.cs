/*
 * Shows the store's game list as a sorted, pre-filtered ItemsSource, then applies filter groups
 * and name search by showing or collapsing each item's generated container, leaving ItemsSource
 * untouched. On load it binds to itself, subscribes to the store and dispatches a list load. Each
 * store update is compared by reference against the cached data, filters, theme file and color,
 * which picks a full re-render, a visibility-only refresh, a search pass or a theme reload. Most
 * work is queued to the control's dispatcher at Background priority, so the cached fields are read
 * and written on the UI thread. A single click selects an item, a double click launches it, and a
 * right click offers to open its folder.
 */
using Launcher.src.redux.action.game;
using Launcher.src.redux.state;
using Launcher.src.redux.state.game;
using Launcher.src.utils;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using System;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Collections.Immutable;
using System.Windows.Threading;
using Launcher.src.components.util;

namespace Launcher.src.components
{
    public partial class GameList : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Bound from the XAML through DataContext = this; as an auto property it raises nothing
        /// itself, so RenderIcon raises the notification by name.
        /// </summary>
        public string ScrollColor { get; set; }
        public string Color { get; set; }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is copied to a local before the null check, so a handler removed between the
        /// check and the call cannot cause a null call.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Last seen state.Common.Color, compared in the store subscription to detect a color
        /// change.
        /// </summary>
        private int color;
        public GameList()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Theme file last applied; kept so the subscription can tell by reference when the theme
        /// changes.
        /// </summary>
        private Dictionary<string, object> config;

        private void Initialize(State state)
        {
            RenderIcon(state);
        }

        /// <summary>
        /// Reads the list and scrollbar colors from the config's color section and notifies
        /// bindings; it stores the theme file reference first, so later updates compare against it.
        /// </summary>
        private void RenderIcon(State state)
        {
            config = state.Common.ThemeFile;
            Color = state.Common.Config["color"]["gColor"].ToString();
            ScrollColor = state.Common.Config["color"]["scroll"].ToString();
            OnPropertyChanged("ScrollColor");
            OnPropertyChanged("Color");
        }

        private void ScrollAction()
        {

        }

        private int prevGameCount;
        /// <summary>
        /// Game data last rendered; compared by reference with state.Game.Data, so only a new list
        /// instance counts as a change.
        /// </summary>
        private ImmutableList<GameItem> datas;
        /// <summary>
        /// Current filter groups keyed by Platform, Category, Publisher or Utility; assigned only
        /// inside the subscription's dispatched callback on the UI thread.
        /// </summary>
        private ImmutableDictionary<string, ImmutableList<string>> filters;
        /// <summary>
        /// Item whose IsSelected was last set, so the next single click can clear it.
        /// </summary>
        private GameItem prevSelected;
        /// <summary>
        /// Search text already applied; it starts empty, so an empty search in the first state does
        /// not trigger a search pass.
        /// </summary>
        private string searchText = "";

        /// <summary>
        /// Narrows outData by one filter group and returns it; an empty list or an unknown group
        /// name returns outData unchanged. Platform uses only the last entry, where "*" keeps every
        /// item. Category and Utility keep items with any category name in the list, and Publisher
        /// needs an exact match. Example: Category ["Action"] keeps an item with categories Action
        /// and RPG and drops one with only Puzzle.
        /// </summary>
        private ImmutableList<GameItem> FilterList(ImmutableList<string> filters, string filter, ImmutableList<GameItem> outData)
        {
            if (filters.Count > 0)
            {
                switch (filter)
                {
                    case "Platform":
                        string platform = filters[filters.Count - 1];
                        outData = outData.FindAll(delegate (GameItem item)
                        {
                            if (platform.Equals("*") || item.Platform.Equals(platform))
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        });
                        break;
                    case "Category":
                    case "Utility":
                        outData = outData.FindAll(delegate (GameItem item)
                        {
                            if (item.Category.Any((c) => filters.Contains(c.Name)))
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        });
                        break;
                    case "Publisher":
                        outData = outData.FindAll(delegate (GameItem item)
                        {
                            if (filters.Contains(item.Publisher))
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        });
                        break;
                }
            }
            return outData;
        }

        /// <summary>
        /// Reapplies every filter group to the items already in ItemsSource. Groups combine as AND,
        /// each narrowing the previous result, and the pass is skipped while either the state's
        /// filters or the cached filters are null. Example: Platform ["PC"] with Publisher ["X"]
        /// leaves only PC items published by X visible.
        /// </summary>
        private void UpdateToList(State state)
        {
            if (state.Game.Filter == null || filters == null)
            {
                return;
            }
            GameListControl.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(
            () =>
            {
                // Starts from the items currently in ItemsSource rather than the state data, so
                // the exclusions made in RenderToList still hold.
                ImmutableList<GameItem> outData = this.GameListControl.ItemsSource as ImmutableList<GameItem>;
                if (filters.ContainsKey("Platform"))
                {
                    ImmutableList<string> platforms = filters["Platform"];
                    if (platforms.Count > 0)
                    {
                        outData = FilterList(platforms, "Platform", outData);
                    }
                }
                if (filters.ContainsKey("Category"))
                {
                    ImmutableList<string> categories = filters["Category"];
                    if (categories.Count > 0)
                    {
                        outData = FilterList(categories, "Category", outData);
                    }
                }
                if (filters.ContainsKey("Publisher"))
                {
                    ImmutableList<string> publishers = filters["Publisher"];
                    if (publishers.Count > 0)
                    {
                        outData = FilterList(publishers, "Publisher", outData);
                    }
                }
                if (filters.ContainsKey("Utility"))
                {
                    ImmutableList<string> utility = filters["Utility"];
                    if (utility.Count > 0)
                    {
                        outData = FilterList(utility, "Utility", outData);
                    }
                }

                // A container that has not been generated yet comes back null and is skipped, so
                // its visibility is left as it is.
                for (int i = 0; i < GameListControl.Items.Count; i++)
                {
                    UIElement ele = this.GameListControl.ItemContainerGenerator.ContainerFromIndex(i) as UIElement;
                    if (ele != null)
                    {
                        if (outData.Contains(this.GameListControl.Items[i]))
                        {
                            // Visibility is written only when it differs, which avoids needless
                            // layout invalidation.
                            if (ele.Visibility != Visibility.Visible)
                            {
                                ele.Visibility = Visibility.Visible;
                            }
                        }
                        else
                        {
                            if (ele.Visibility != Visibility.Collapsed)
                            {
                                ele.Visibility = Visibility.Collapsed;
                            }
                        }
                    }
                }
            }
            ));
        }

        /// <summary>
        /// Keeps visible the items whose trimmed, lower-cased name contains the trimmed,
        /// lower-cased search text, checking every item in ItemsSource rather than the filtered
        /// set. An empty search hands back to UpdateToList, which restores the filter-based
        /// visibility. Example: the search " doom " keeps "DOOM Eternal" visible.
        /// </summary>
        private void SearchList(State state)
        {
            if (!state.Game.Search.Equals(searchText))
            {
                GameListControl.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(
                    () =>
                    {
                        try
                        {
                            // searchText is updated inside the dispatched callback, on the UI
                            // thread, just before it is used.
                            searchText = state.Game.Search;
                            if (searchText == string.Empty)
                            {
                                UpdateToList(state);
                            }
                            else
                            {
                                for (int i = 0; i < this.GameListControl.Items.Count; i++)
                                {
                                    UIElement ele = this.GameListControl.ItemContainerGenerator.ContainerFromIndex(i) as UIElement;
                                    if (ele != null)
                                    {
                                        if ((this.GameListControl.Items[i] as GameItem).Name.Trim().ToLower().Contains(searchText.Trim().ToLower()))
                                        {
                                            if (ele.Visibility != Visibility.Visible)
                                            {
                                                ele.Visibility = Visibility.Visible;
                                            }
                                        }
                                        else
                                        {
                                            if (ele.Visibility != Visibility.Collapsed)
                                            {
                                                ele.Visibility = Visibility.Collapsed;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch { }
                    }
                    )
                );
            }
        }

        /// <summary>
        /// Rebuilds ItemsSource from the store data. url items are always kept; any other item
        /// needs a non-empty Path, must not be hidden and must have a State of at least READY. The
        /// result is sorted by Name with string.CompareTo, then assigned on the dispatcher together
        /// with the empty-text and spinner visibility.
        /// </summary>
        private void RenderToList(State state)
        {
            if (state.Game.Data != datas)
            {
                datas = state.Game.Data;
            }
            ImmutableList<GameItem> renderList = datas;
            renderList = renderList.FindAll(delegate (GameItem item)
            {
                if (item.Type == "url")
                {
                    return true;
                }
                else
                {
                    if (item.Path == string.Empty)
                    {
                        return false;
                    }
                    else
                    {
                        if (item.IsHidden)
                        {
                            return false;
                        }
                        else
                        {
                            if (item.State >= (int)GameItem.GameState.READY)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
            });
            renderList = renderList.Sort(delegate (GameItem a, GameItem b)
            {
                return a.Name.CompareTo(b.Name);
            });

            GameListControl.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(
                    () =>
                    {
                        this.GameListControl.ItemsSource = renderList;
                        if (renderList.Count > 0)
                        {
                            this.EmptyText.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            this.EmptyText.Visibility = Visibility.Visible;
                        }
                        this.Spinner.Visibility = Visibility.Collapsed;
                        // With the new list in place, filters are reapplied. UpdateToList queues
                        // its own Background operation, which runs after higher-priority work such
                        // as the layout that creates the new containers.
                        UpdateToList(state);
                    }
                )
            );
            prevGameCount = state.Game.Data.Count;
        }

        /// <summary>
        /// Sets itself as DataContext for the color bindings, applies the current colors and
        /// subscribes to the store, all before asking for the list to load.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = this;
            Initialize(App.Store.GetState());
            App.Store.Subscribe((state) =>
            {
                // Data and filters are compared by reference, so only new instances of either
                // trigger a refresh.
                if (state.Game.Data != datas || state.Game.Filter != filters)
                {
                    // Delegate BeginInvoke runs this on a thread-pool thread, which queues the
                    // actual work back to the UI dispatcher, where filters and the list are
                    // touched.
                    new Action(() =>
                    {
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(
                        () =>
                        {
                            filters = state.Game.Filter;
                            // With a list already shown, unchanged data is a filter-only change.
                            // The existing ItemsSource is kept and only container visibility is
                            // updated; new data is rendered again.
                            if (GameListControl.Items.Count > 0 && state.Game.Data == datas)
                            {
                                UpdateToList(state);
                            }
                            else
                            {
                                RenderToList(state); 
                            }
                        }
                        ));
                    }).BeginInvoke(null, null);
                }
                // The search pass runs only when the trimmed, lower-cased text differs from the
                // text already applied.
                if (state.Game.Search != null && searchText != null)
                {
                    if (!state.Game.Search.ToLower().Trim().Equals(searchText.ToLower().Trim()))
                    {
                        this.SearchList(state);
                    }
                }
                // A theme or color change re-reads the colors, reloads the list and clears datas,
                // so RenderToList picks up the store's reloaded data.
                if (state.Common.ThemeFile != config || state.Common.Color != color)
                {
                    color = state.Common.Color;
                    RenderIcon(state);
                    ScrollColor = state.Common.Config["color"]["scroll"].ToString();
                    OnPropertyChanged("ScrollColor");
                    App.Store.Dispatch(GameAction.GameListLoad());
                    datas = null;
                    // State is read fresh from the store because the dispatch above may have
                    // replaced the state this callback received.
                    RenderToList(App.Store.GetState());
                }
            });
            // Shows the spinner on the UI thread, then dispatches the list load from a thread-pool
            // thread; RenderToList hides the spinner once the data arrives.
            new Action(() =>
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(
                () =>
                {
                    EmptyText.Visibility = Visibility.Collapsed;
                    Spinner.Visibility = Visibility.Visible;
                }));
                App.Store.Dispatch(GameAction.GameListLoad());
            }).BeginInvoke(null,null);
            this.ScrollAction();
        }

        /// <summary>
        /// Each item template is a UserControl whose DataContext is its GameItem. A double click
        /// launches the game through Helper.RunGame, and a single click moves the selection by
        /// clearing the previous item's IsSelected. The first click of a double click still selects
        /// the item.
        /// </summary>
        private void Game_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            UserControl uc = sender as UserControl;
            if (uc != null)
            {
                GameItem game = uc.DataContext as GameItem;
                if (game != null)
                {
                    if (e.ClickCount >= 2)
                    {
                        Helper.RunGame(game.Type, game.RunType, game.Path, game.Target, game.Name, game.Args, game.Platform, game.IsSteambox);
                    }
                    else
                    {
                        if (prevSelected != null)
                        {
                            prevSelected.IsSelected = false;
                        }
                        prevSelected = game;
                        game.IsSelected = true;
                    }
                }
            }
        }

        private void GameListControl_LayoutUpdated(object sender, EventArgs e)
        {
            ScrollAction();
        }

        /// <summary>
        /// Builds a new one-item context menu on each right click. Its item opens the game's folder
        /// only when that folder exists, and does nothing otherwise.
        /// </summary>
        private void Game_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            ContextMenu ctxMenu = new ContextMenu();
            MenuItem item = new MenuItem()
            {
                Header = "게임 폴더 열기"
            };
            GameItem game = (sender as UserControl).DataContext as GameItem;
            item.Click += (object o, RoutedEventArgs s) =>
            {
                // The game's folder: the registry location for "reg" games, the folder of the target
                // for custom games ("{folder}|{target}").
                string folder = game.Type == "reg" ? Helper.GetPathFromRegistry(game.Path)
                    : game.Type == "custom" ? System.IO.Path.GetDirectoryName(game.Path.Split('|')[1]) : game.Path;
                if (System.IO.Directory.Exists(folder))
                {
                    // A directory path passed to Process.Start goes through the shell, which opens
                    // the folder.
                    System.Diagnostics.Process.Start(folder);
                }
            };
            ctxMenu.Items.Add(item);
            ctxMenu.IsOpen = true;
        }
    }
}
