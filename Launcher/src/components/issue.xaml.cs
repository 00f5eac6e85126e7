/*
 * Keeps the common theme-file dictionary from the store, read on load and again whenever an update
 * carries a different instance.
 */
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows;
namespace Launcher.src.components
{
	using Redux;

	using Launcher.src.redux.state;
	using Launcher.src.redux.action;

	public partial class Issue : UserControl
	{
		// field

		private Dictionary<string, dynamic> config;

		// method

		public Issue()
		{
			InitializeComponent();
		}

		private void Initialize(State state)
		{
			this.config	= state.Common.ThemeFile;
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			this.Initialize(App.Store.GetState());
			App.Store.Subscribe((state) => {
				// Compared by reference, so only a replaced dictionary triggers a refresh.
				if (state.Common.ThemeFile != this.config)
				{
					this.Initialize(state);
				}
			});
		}
	}
}
