/*
 * Settings header bar whose clickable items each dispatch a HeaderAction event to the shared
 * App.Store, while a Loaded-time store subscription slides the Line underline under the item
 * matching the current state.Header.Event. Most items sit in 80-unit slots, and STEAM gets a
 * 150-wide underline, so later offsets skip past it. Clicks only dispatch, and the highlight moves
 * only when the store reports the new state back. The CD key item is the exception: it opens a
 * CDKeyChanger window directly, without touching the store.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Launcher.src.components.setting
{
    using redux.action.header;
    using System.Windows.Media.Animation;
    using viewers;

    public partial class Header : UserControl
    {
        public Header()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The callback runs on every store change, and each UI change is queued through
            // Line.Dispatcher so it runs on the control's own thread whichever thread the store
            // notifies on.
            App.Store.Subscribe(state =>
            {
                HeaderEvent type = state.Header.Event;

                // Resets the width for every event except STEAM, because only STEAM widens it;
                // both queued actions share Background priority, so this reset runs before the
                // margin change below. Events without a case, such as SETTING_CLOSE, get only this
                // reset and keep the old margin.
                if(HeaderEvent.STEAM != type)
                {
                    Line.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(() =>
                    {
                        Line.Width = 80;
                    }));
                }

                // 체크된 항목 표시
                switch (type)
                {
                    // Each left margin is the item's x offset: for example POSITION moves the line
                    // to 80, the second 80-wide slot.
                    case HeaderEvent.BEAUTY:
                        Line.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(() =>
                        {
                            Line.Margin = new Thickness(0, 0, 0, 0);
                        }));
                        break;
                    case HeaderEvent.GAME_SETTING:
                        Line.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(() =>
                        {
                            Line.Margin = new Thickness(240, 0, 0, 0);
                        }));
                        break;
                    case HeaderEvent.POSITION:
                        Line.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(() =>
                        {
                            Line.Margin = new Thickness(80, 0, 0, 0);
                        }));
                        break;
                    case HeaderEvent.NOTICE:
                        Line.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(() =>
                        {
                            Line.Margin = new Thickness(160, 0, 0, 0);
                        }));
                        break;
                    // STEAM starts at 320 and, being 150 wide, ends at 470, which is where MENU
                    // begins.
                    case HeaderEvent.STEAM:
                        Line.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(() =>
                        {
                            Line.Width = 150;
                            Line.Margin = new Thickness(320, 0, 0, 0);
                        }));
                        break;
                    case HeaderEvent.MENU:
                        Line.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(() =>
                        {
                            Line.Margin = new Thickness(470, 0, 0, 0);
                        }));
                        break;
                    // INFORMATION sits 80 past MENU at 550.
                    case HeaderEvent.INFORMATION:
                        Line.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(() =>
                        {
                            Line.Margin = new Thickness(550, 0, 0, 0);
                        }));
                        break;

                }
            });
        }

        private void Game_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            App.Store.Dispatch(HeaderAction.Event(HeaderEvent.GAME_SETTING));
        }

        private void Beauty_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            App.Store.Dispatch(HeaderAction.Event(HeaderEvent.BEAUTY));
        }

        private void Position_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            App.Store.Dispatch(HeaderAction.Event(HeaderEvent.POSITION));
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            App.Store.Dispatch(HeaderAction.Event(HeaderEvent.SETTING_CLOSE));
        }

        private void Notice_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            App.Store.Dispatch(HeaderAction.Event(HeaderEvent.NOTICE));
        }

        private void Menu_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            App.Store.Dispatch(HeaderAction.Event(HeaderEvent.MENU));
        }

        /// <summary>
        /// Kept between clicks so a window still on screen is shown again rather than duplicated.
        /// </summary>
        CDKeyChanger CDForm;

        private void Cdkey_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A window with no PresentationSource has been closed, and a closed WPF Window cannot
            // be shown again, so a new one is created and owned by the window hosting this header.
            if (CDForm == null || (PresentationSource.FromVisual(CDForm) == null))
            {
                CDForm = new CDKeyChanger();
                CDForm.Owner = Window.GetWindow(this);
            }

            CDForm.Show();
        }

        private void Info_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            App.Store.Dispatch(HeaderAction.Event(HeaderEvent.INFORMATION));
        }

        private void Steam_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            App.Store.Dispatch(HeaderAction.Event(HeaderEvent.STEAM));
        }
    }
}
