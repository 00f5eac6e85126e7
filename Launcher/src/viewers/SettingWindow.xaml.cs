/*
 * Settings window that follows the store's header state, swapping its tab content for the page the
 * header event names or closing itself. The constructor records the current header, subscribes,
 * and then dispatches BEAUTY, so the theme page opens through the same path as any later header
 * click. Each change is handed to the window's dispatcher before any control is touched.
 */
using Launcher.src.components.setting;
using Launcher.src.redux.action.header;
using Launcher.src.redux.state.header;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Launcher.src.viewers
{
    /// <summary>
    /// The settings header over the tab that the last header event names.
    /// </summary>
    public partial class SettingWindow : Window
    {
        /// <summary>
        /// Last header state seen; it is compared by reference, so only a new header object causes
        /// a tab change.
        /// </summary>
        private HeaderState header;

        public SettingWindow()
        {
            InitializeComponent();
            // Taking the current header first means only changes after this point switch tabs.
            this.header = App.Store.GetState().Header;
            App.Store.Subscribe((state) =>
            {
                if (state.Header != this.header)
                {
                    this.header = state.Header;
                    this.Dispatcher.BeginInvoke(new Action(() => this.OnHeaderEvent(state.Header.Event)));
                }
            });
            // If this dispatch does not produce a new header object, no tab is set and the window
            // opens with no page in the tab.
            App.Store.Dispatch(HeaderAction.Event(HeaderEvent.BEAUTY));
        }

        private void OnHeaderEvent(HeaderEvent headerEvent)
        {
            // A closed window stays subscribed to the store, so it ignores the events.
            if (!this.IsVisible)
            {
                return;
            }
            UserControl tab = null;
            switch (headerEvent)
            {
                case HeaderEvent.BEAUTY:
                    tab = new Theme();
                    break;
                case HeaderEvent.POSITION:
                    tab = new Position();
                    break;
                case HeaderEvent.NOTICE:
                    tab = new Notice();
                    break;
                case HeaderEvent.GAME_SETTING:
                    tab = new GameList();
                    break;
                case HeaderEvent.STEAM:
                    tab = new SteamList();
                    break;
                case HeaderEvent.MENU:
                    tab = new components.setting.Menu();
                    break;
                case HeaderEvent.INFORMATION:
                    tab = new Information();
                    break;
                // Closing returns at once, so the tab assignment below is skipped.
                case HeaderEvent.SETTING_CLOSE:
                    this.Close();
                    return;
            }
            // An event not listed in the switch leaves tab null, so the current page stays.
            if (tab != null)
            {
                this.Tab.Content = tab;
            }
        }
    }
}
