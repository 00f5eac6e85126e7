/*
 * Builds the window body from the data template named by the stored layout and places the window
 * at the stored position. It then follows the store. A new header state runs its event: minimize,
 * close or open settings. Changed coordinates move the window. Both reactions are queued with
 * Dispatcher.BeginInvoke so they run on the window's thread. UI events go the other way into the
 * store: search text becomes a search action and activation becomes an activate action. On load
 * the window opens the configured start popup.
 */
using Launcher.src.redux.action.common;
using Launcher.src.redux.action.game;
using Launcher.src.redux.action.header;
using Launcher.src.redux.state;
using Launcher.src.redux.state.header;
using Launcher.src.utils;
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Launcher.src.viewers
{
    /// <summary>
    /// The launcher's window in the saved layout.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Last Header object seen. It is compared by reference, so only a new Header object counts
        /// as a new event.
        /// </summary>
        private HeaderState header;
        /// <summary>
        /// Together with left, the position MoveTo last applied, kept so the subscriber only moves
        /// the window when the stored position differs.
        /// </summary>
        private int top;
        private int left;
        private SettingWindow settingWindow;

        public MainWindow()
        {
            InitializeComponent();
            State state = App.Store.GetState();
            // Taken before subscribing so the header already in the store is not acted on as a new
            // event.
            this.header = state.Header;
            // FindResource throws if no resource has the stored layout name as its key.
            this.Body.Content = ((DataTemplate)this.FindResource(state.Common.Layout)).LoadContent();
            this.MoveTo(state.Common.Top, state.Common.Left);

            App.Store.Subscribe((next) =>
            {
                // Subscribers run once per reducer; the header reducer gives a new Header per
                // event, so each event is acted on once.
                if (next.Header != this.header)
                {
                    this.header = next.Header;
                    this.Dispatcher.BeginInvoke(new Action(() => this.OnHeaderEvent(next.Header.Event)));
                }
                if (next.Common.Top != this.top || next.Common.Left != this.left)
                {
                    this.Dispatcher.BeginInvoke(new Action(() => this.MoveTo(next.Common.Top, next.Common.Left)));
                }
            });
        }

        /// <summary>
        /// -1 centres the window.
        /// </summary>
        private void MoveTo(int top, int left)
        {
            // Recorded even for -1, so a later -1 in the store is not treated as a change.
            this.top = top;
            this.left = left;
            if (top == -1 || left == -1)
            {
                this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                return;
            }
            this.Top = top;
            this.Left = left;
        }

        private void OnHeaderEvent(HeaderEvent headerEvent)
        {
            switch (headerEvent)
            {
                case HeaderEvent.MINIMIZE:
                    this.WindowState = WindowState.Minimized;
                    break;
                case HeaderEvent.CLOSE:
                    Application.Current.Shutdown();
                    break;
                case HeaderEvent.SETTING:
                    // A new settings window is made when none exists or the previous one is no
                    // longer visible. Owner keeps it above this window.
                    if (this.settingWindow == null || !this.settingWindow.IsVisible)
                    {
                        this.settingWindow = new SettingWindow() { Owner = this };
                        this.settingWindow.Show();
                    }
                    // Brings the reused or new settings window to the front.
                    this.settingWindow.Activate();
                    break;
            }
        }

        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            // OriginalSource is the control that raised the event. Anything that is not a TextBox
            // is ignored.
            TextBox box = e.OriginalSource as TextBox;
            if (box != null)
            {
                App.Store.Dispatch(GameAction.SearchEvent(box.Text));
            }
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            App.Store.Dispatch(CommonAction.Activate());
        }

        /// <summary>
        /// Shows the start popup that PopupType names: Menu, Custom, Random (one of the two) or None.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            string popupType = App.Store.GetState().Common.PopupType;
            if (popupType == "Random")
            {
                // Next(2) returns 0 or 1, so each popup has an even chance.
                popupType = new Random().Next(2) == 0 ? "Menu" : "Custom";
            }

            if (popupType == "Menu")
            {
                Helper.MenuOpen();
            }
            else if (popupType == "Custom")
            {
                // Opens the key, creating it if it is absent, so GetValue returns null rather than
                // failing on a fresh machine.
                RegistryKey settings = Registry.LocalMachine.CreateSubKey("SOFTWARE\\xslauncher");
                string banner = settings.GetValue("popupBanner") as string;
                string image = settings.GetValue("popupImage") as string;
                // Both files may be gone since they were chosen (moved, or restored from another PC).
                if (File.Exists(banner) && File.Exists(image))
                {
                    // A missing href becomes an empty string, which PopupViewer treats as no link.
                    new PopupViewer(banner, image, settings.GetValue("popupHref") as string ?? "") { Owner = this }.Show();
                }
            }
        }
    }
}
