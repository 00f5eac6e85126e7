/*
 * Builds the quick-menu strip: a logo and a list of shortcut icons taken from the common config's
 * quickMenu data array. On load it renders both from the current store state. Later store updates
 * re-render when the config instance, logo or icon number differ from what was last applied.
 * Clicking a shortcut opens its target through the shell, or runs it as a hidden cmd.exe command,
 * depending on its type.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Windows.Threading;
using System.Windows.Input;
using System.Diagnostics;
using System.Windows.Media;

using Newtonsoft.Json.Linq;

namespace Launcher.src.components
{
	using Redux;
	using Launcher.src.redux.state;
	using Launcher.src.redux.action;
	using Launcher.src.utils;


	public partial class QuickMenu : UserControl
	{
		// field

		private BitmapImage logo;
		private int icon;
		private ImmutableDictionary<string, JObject> config;

		// method

		public QuickMenu()
		{
			InitializeComponent();
		}

		private void Initialize(State state)
		{
			this.RenderIcon(state);
			this.RenderToList(state);
		}
		private void RenderIcon(State state)
		{
			this.icon	= state.Common.Icon;
			// Queued at background priority on the logo's dispatcher, so the image change runs on
			// the UI thread after more urgent work.
			this.MenuLogo.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => {
				this.MenuLogo.Source = state.Common.Logo;
			}));
		}
		private void RenderToList(State state)
		{
			this.config				= state.Common.Config;
			JArray data				= (JArray)this.config["quickMenu"]["data"];
			List<MenuItem> items	= new List<MenuItem>();

			for (int i = 0; i < data.Count; i++)
			{
				// The image key is "image:" plus the src name up to its first dot, so "mail.png"
				// looks up "image:mail" and "a.b.png" looks up "image:a".
				items.Add(new MenuItem
				{
					Src		= Helper.GetImageFromState(state, "image:" + data[i]["src"].ToString().Split('.')[0]),
					Name	= (string)data[i]["name"],
					Type	= (string)data[i]["type"],
					Target	= (string)data[i]["target"]
				});
			}

			this.MenuItemControl.ItemsSource = items;
		}
		
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			this.Initialize(App.Store.GetState());
			App.Store.Subscribe((state) => {
				if (state.Common.Config != this.config)
				{
					this.RenderToList(state);
				}
				if (state.Common.Logo != this.logo)
				{
					this.RenderIcon(state);
				}
				if (state.Common.Icon != this.icon)
				{
					// An icon change redraws both the logo and the list.
					this.Initialize(state);
				}
			});
		}

		private void MenuItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (sender is Image image)
			{
				if (image.DataContext is MenuItem item)
				{
					try
					{
						// Types other than link, file and cmd match no case and do nothing.
						switch (item.Type)
						{
							case "link":
							case "file":
								Process.Start(item.Target);
								
								break;
							case "cmd":
								// Passes the target to cmd.exe with /C, which runs it and exits,
								// with no visible window.
								Process.Start(new ProcessStartInfo()
								{
									CreateNoWindow = true,
									WindowStyle = ProcessWindowStyle.Hidden,
									UseShellExecute = true,
									Arguments = string.Format("/C {0}", item.Target),
									FileName = "cmd.exe"
								});

								break;
						}
					}
					catch
					{
						// Any start failure, such as a missing file or a bad command, ends in this
						// single message.
						MessageBox.Show("응용 프로그램을 찾을 수 없습니다.");
					}
				}
			}
		}


        private class MenuItem
        {
            // prop

			public ImageSource Src { get; set; }
            public string Type { get; set; }
            public string Target { get; set; }
            public string Name { get; set; }
        }
    }
}
