/*
 * Shows a grid of search items held in a SearchCollection, with colors and images drawn from the
 * store's common state. On load it binds to itself, fills the collection with ten placeholder
 * images, and fetches real data on a thread-pool thread. Store updates that change the icon or
 * color number redo the styling and the fetch. Clicking an item that has text opens a web search
 * for it, and clicking the loading image spins it while the data is fetched again.
 */
using Launcher.src.collection.search;
using Launcher.src.redux.action;
using Launcher.src.redux.state;
using Launcher.src.utils;
using Redux;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Newtonsoft.Json.Linq;

namespace Launcher.src.components
{
	// pt-br: Lista de pesquisa
	// eng: Search List

	public partial class SearchList : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// These hold the icon and color numbers last applied; store updates are compared against
		/// them to decide whether to restyle.
		/// </summary>
		private int icon;
		private int color;

		/// <summary>
		/// Auto-properties don't notify on their own, so Initialize raises PropertyChanged for them
		/// after each change.
		/// </summary>
		public string BColor { get; set; }
		public string FColor { get; set; }

		private SearchCollection collection;

		public SearchList()
		{
			InitializeComponent();
			// The collection is given this control's dispatcher; GetDatas is later called on
			// thread-pool threads.
			this.collection = new SearchCollection(this.Dispatcher);
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

		private void Initialize(State state)
		{
			this.icon				= state.Common.Icon;
			this.SearchLogo.Source	= Helper.GetImageFromState(state, "image:right_ic_search");

			this.color				= state.Common.Color;
			this.FColor				= state.Common.Config["color"]["sfColor"].ToString();
			this.BColor				= state.Common.Config["color"]["sbColor"].ToString();

			this.OnPropertyChanged("FColor");
			this.OnPropertyChanged("BColor");

			this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => {
				this.Loading.Source = Helper.GetImageFromState(state, "image:loading");
			}));
		}

		private void RenderToDummy(State state)
		{
			List<SearchItem> placeholders = new List<SearchItem>();

			// Each pass adds two images, img_{i+1} and img_{i+6}, so the ten placeholders run
			// img_01, img_06, img_02, img_07 … img_05, img_10.
			for (int i = 0; i < 5; i++)
			{
				BitmapImage image = Helper.GetImageFromState(state, String.Format("image:img_{0:D2}", i + 1));
				// A frozen image can't change afterward and can be read from other threads.
				if (image.CanFreeze)
                {
					image.Freeze();
                }

				placeholders.Add(new SearchItem
				{
					Src		= image,
					Text	= "",
					Color	= state.Common.Config["color"]["scColor"].ToString()
				});

				image = Helper.GetImageFromState(state, String.Format("image:img_{0:D2}", i + 6));
				if (image.CanFreeze)
                {
					image.Freeze();
                }

				placeholders.Add(new SearchItem
				{
					Src		= image,
					Text	= "",
					Color	= state.Common.Config["color"]["scColor"].ToString()
				});
			}

			this.collection.Copy(placeholders);
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Bindings to BColor and FColor resolve against this control.
			this.DataContext = this;

			this.Initialize(App.Store.GetState());

			this.RenderToDummy(App.Store.GetState());
			this.SearchItemControl.ItemsSource = this.collection;

			App.Store.Subscribe((state) => {
				if (state.Common.Icon != this.icon || state.Common.Color != this.color)
				{
					this.Initialize(state);
					ThreadPool.QueueUserWorkItem((o) => {
						this.collection.GetDatas(state.Common.Color.ToString(), state.Common.Config["color"]["scColor"].ToString());
					});
				}
			});

			// The state is read here on the UI thread and captured, so the worker fetches with the
			// state as of loading.
			var initialState = App.Store.GetState();
			ThreadPool.QueueUserWorkItem((o) => {
					this.collection.GetDatas(initialState.Common.Color.ToString(), initialState.Common.Config["color"]["scColor"].ToString());
			});
		}
		

		private void StackPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (sender is StackPanel stackPanel)
			{
				// Placeholders have empty text, so clicks on them are ignored.
				if (stackPanel.DataContext is SearchItem item && item.Text != null && item.Text != string.Empty)
				{
					// The text is URL-escaped, so "a b" becomes "a%20b" in the query.
					Process.Start($"https://search.naver.com/search.naver?query={Uri.EscapeDataString(item.Text)}");
				}
			}
		}

		private void Loading_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (this.FindResource("spinner") is Storyboard spinner)
			{
				var state = App.Store.GetState();

				ThreadPool.QueueUserWorkItem((o) => {
					this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => {
						// Begun as controllable (true), so the later Stop call can halt it.
						spinner.Begin(this.Loading, true);
					}));

					// Keeps the spinner turning for at least a second before the fetch.
					Thread.Sleep(1000);
					this.collection.GetDatas(state.Common.Color.ToString(), state.Common.Config["color"]["scColor"].ToString());

					this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => {
						spinner.Stop(this.Loading);
					}));
				});
			}
		}
	}
}
