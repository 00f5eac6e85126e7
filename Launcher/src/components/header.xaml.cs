/*
 * Shows the launcher's title-bar buttons, takes their images from the store's header image
 * dictionary, and turns clicks into store actions. On load it reads the current state once and
 * then subscribes, so a new image set repaints the buttons. Close, minimize and setting clicks
 * dispatch header events, while the ratio button opens a dialog directly.
 */
using System;
using System.Collections.Immutable;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using Redux;

using Launcher.src.redux.state;
using Launcher.src.redux.state.header;
using Launcher.src.redux.action;
using Launcher.src.redux.action.header;
using Launcher.src.viewers;

namespace Launcher.src.components
{
	public partial class Header : UserControl
	{
		// field

		private ImmutableDictionary<string, ImageSource> images;

		// mehod

		public Header()
		{
			InitializeComponent();
		}

		private void Initialize(State state)
		{
			this.images = state.Header.Images;
			// Image assignment is queued on the control's dispatcher, so a store callback arriving
			// on another thread still touches the buttons on the UI thread.
			this.Dispatcher.BeginInvoke(new Action(() => {
				this.SettingBtn.Source		= this.images[HeaderImage.SETTING];
				this.MinimizeBtn.Source		= this.images[HeaderImage.MINIMIZE];
				this.CloseBtn.Source		= this.images[HeaderImage.CLOSE];
				this.RatioBtn.Source		= this.images[HeaderImage.RATIO];
			}));
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			this.Initialize(App.Store.GetState());
			App.Store.Subscribe((state) => {
				// This is a reference comparison: the buttons repaint only when the state holds a
				// different dictionary instance, not on every store change.
				if (state.Header.Images != this.images)
				{
					this.Initialize(state);
				}
			});
		}

		private void CloseBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			App.Store.Dispatch(HeaderAction.Event(HeaderEvent.CLOSE));
		}

		private void MinimizeBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			App.Store.Dispatch(HeaderAction.Event(HeaderEvent.MINIMIZE));
		}

		private void SettingBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			App.Store.Dispatch(HeaderAction.Event(HeaderEvent.SETTING));
		}

        private void RatioBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
			RatioViewer ratioViewer = new RatioViewer();
			// ShowDialog blocks this handler until the ratio window closes.
			ratioViewer.ShowDialog();
        }
    }
}
