/*
 * Drives the settings panel: a volume slider tied to the default playback device through NAudio,
 * and three tiles that open Windows Control Panel pages. Initialize takes the device and copies
 * color strings from the common config into bound properties. It runs once on load, and store
 * updates run it again when the icon or color number changes; a window activate event re-reads the
 * system volume. Slider moves push the rounded value back to the device.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Diagnostics;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Automation.Peers;

using NAudio.CoreAudioApi;
using NAudio.CoreAudioApi.Interfaces;

namespace Launcher.src.components
{
	using Launcher.src.redux.state;
	using Launcher.src.redux.state.common;

	public partial class Setting : UserControl, INotifyPropertyChanged
	{
		// field

		private int icon;

		private int color;

		private MMDevice audioDevice;

		[DllImport("winmm.dll")]
        public static extern int waveOutGetVolume(IntPtr hwo, out uint dwVolume);
        [DllImport("winmm.dll")]
        public static extern int waveOutSetVolume(IntPtr hwo, uint dwVolume);



		// event
		
		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

		// prop

		public string Color { get; set; }
        public string FColor { get; set; }
        public string BColor { get; set; }

        public ImageSource VolumeImage { get; set; }
		public ImageSource ControlImage { get; set; }
        public ImageSource KeyboardImage { get; set; }
        public ImageSource MouseImage { get; set; }

        // method

        public Setting()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Maps 0–100 onto the endpoint's 0.0–1.0 scalar, so 37 becomes 0.37. Any failure,
		/// including a device that was never found, is swallowed.
		/// </summary>
		public void SetSoundVolume(int volume) //param : 0 ~ 100
        {
			try
			{
				this.audioDevice.AudioEndpointVolume.MasterVolumeLevelScalar = volume / 100f;
			}
			catch
            {
            }
        }

		/// <summary>
		/// Returns the master volume on a 0–100 scale, or -1 when it can't be read.
		/// </summary>
		public float GetSoundVolume()
        {
			try
			{
				return this.audioDevice.AudioEndpointVolume.MasterVolumeLevelScalar * 100f;
			}
			catch
            {
            }

			return -1f;
		}


		private void Initialize(State state)
		{
			// init audio device

			try
			{
				// The device of an earlier call is released before the new one is taken.
				this.audioDevice?.Dispose();
				// The enumerator is disposed right after use; the device it returned is kept in
				// the field.
				using (var deviceEnumerator = new MMDeviceEnumerator())
				{
					this.audioDevice = deviceEnumerator.GetDefaultAudioEndpoint(DataFlow.Render, Role.Multimedia);
				}
				// Setting the slider raises Slider_ValueChanged, which writes the rounded value
				// back to the device.
				this.VolumeSlider.Value = this.audioDevice.AudioEndpointVolume.MasterVolumeLevelScalar * 100;
			}
			catch (Exception ex)
			{
				App.WriteLog("오디오 디바이스를 찾을 수 없습니다.", false);
				App.WriteLog(ex.ToString(), false);
			}

			// init audio device end

			this.icon					= state.Common.Icon;
			this.color					= state.Common.Color;
			this.Color					= state.Common.Config["color"]["sColor"].ToString();

            this.FColor                 = state.Common.Config["color"]["volumeF"].ToString();
            this.BColor                 = state.Common.Config["color"]["volumeB"].ToString();

            this.OnPropertyChanged("Color");

			this.OnPropertyChanged("FColor");
			this.OnPropertyChanged("BColor");
        }

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			this.Initialize(App.Store.GetState());

			App.Store.Subscribe((state) => {
				if (state.Common.Icon != this.icon || state.Common.Color != this.color)
				{
					this.Initialize(state);

					// Pushes the slider's value onto the newly taken device.
					this.SetSoundVolume((int)Math.Round(this.VolumeSlider.Value));
				}

				if (state.Common.WindowEvent != null && state.Common.WindowEvent != WindowEvent.NONE)
				{
					switch (state.Common.WindowEvent)
					{
						case WindowEvent.ACTIVATE:

							// Invoke runs the volume read and slider update on the UI thread and
							// waits for them to finish.
							this.Dispatcher.Invoke(() => this.VolumeSlider.Value = this.GetSoundVolume());
							// Writes NONE into the state object itself, so the same activation
							// isn't handled again on later updates.
							state.Common.WindowEvent = WindowEvent.NONE;

							break;
					}
				}
			});

			this.SettingControl.DataContext = this;

			this.VolumeSlider.Value = this.GetSoundVolume();
		}

		private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			this.SetSoundVolume((int)Math.Round(this.VolumeSlider.Value));
		}

		private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Only the first click counts, so a double-click starts the tool once.
			if (e.ClickCount == 1 && sender is Grid grid && grid.Tag is string tag)
			{
				// Uses control.exe from the system directory; the keyboard and mouse arguments
				// open those pages, and any other tag does nothing.
				string controlPath = Path.Combine(Environment.SystemDirectory, "control.exe");

				switch (tag)
				{
					case "ControlPanel":
						Process.Start(controlPath);

						break;
					case "Keyboard":
						Process.Start(controlPath, "keyboard");

						break;
					case "Mouse":
						Process.Start(controlPath, "mouse");

						break;
				}
			}
		}
	}
}
