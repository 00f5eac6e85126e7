/*
 * Shows an always-on-top report window. Sending builds JSON text from OS and runtime details,
 * encrypts it with Helper.Encode and posts it with the form fields. Every exit path (the close
 * button, Escape or a finished send) ends the whole process with Environment.Exit(0).
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using RestSharp;

namespace BugReporter {
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window {
		public MainWindow() {
			InitializeComponent();
			Topmost = true;
		}

		void Close_Click(object sender, RoutedEventArgs e) {
			Environment.Exit(0);
		}

		void Send_Click(object sender, RoutedEventArgs e) {
			int buildNumber = 0;
			// Any failure reading the registry, including a null key, leaves buildNumber at 0.
			try {
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion")) {
					int lastBuildNumber;
					buildNumber = int.TryParse(key.GetValue("CurrentBuildNumber") as string, out lastBuildNumber) ? lastBuildNumber : 0;
				}
			} catch { }

			// Doubled braces and quotes in the interpolated verbatim string produce literal { }
			// and " in the JSON.
			var platform = $@"
            {{
                ""osVersion"": ""{Environment.OSVersion}"",
                ""buildNumber"": {buildNumber},
                ""is64Bit"": {(Environment.Is64BitOperatingSystem ? "true" : "false")},
                ""tick"": {Environment.TickCount},
                ""WorkingSet"": {Environment.WorkingSet},
                "".netVersion"": ""{Environment.Version}""
            }}
            ";
			platform = Helper.Encode(platform);

			try {
				var client = new RestClient("https://api.bugreports.example:8081");

				// The report, name and email included, goes in the body of the request, not in its address.
				var request = new RestRequest("/bug/report", Method.POST);
				request.AddParameter("name", Name.Text);
				request.AddParameter("email", Email.Text);
				request.AddParameter("action", Action.Text);
				request.AddParameter("stackTrace", "");

				request.AddParameter("platform", platform);
				client.Execute(request);
			} catch(Exception ex) {
				// A failed send is appended to error.log in the current directory, and the process
				// still exits afterwards.
				var errorlog = Path.Combine(Environment.CurrentDirectory, "error.log");
				File.AppendAllText(errorlog, $"{ex.ToString()}\r\n");
			}

			Environment.Exit(0);
		}

		private void Window_KeyUp(object sender, KeyEventArgs e) {
			if (e.Key == Key.Escape) {
				Environment.Exit(0);
			}
		}
	}
}
