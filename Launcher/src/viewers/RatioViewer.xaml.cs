/*
 * Window of radio buttons; the chosen button's Tag is written as the Scaling value of every
 * display configuration under the graphics driver registry key.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Microsoft.Win32;

namespace Launcher.src.viewers
{
    public partial class RatioViewer : Window
    {
        public RatioViewer()
        {
            InitializeComponent();
        }

        private void Scale_Changed(object sender, RoutedEventArgs e)
        {
            // The same write as Theme's Scale_Changed, which is private: every display's Scaling.
            try
            {
                var key = Registry.LocalMachine.OpenSubKey(@"System\ControlSet001\Control\GraphicsDrivers\Configuration", true);
                if (key != null)
                {
                    foreach (var keyItem in key.GetSubKeyNames())
                    {
                        // The Tag must hold an integer string; a configuration without a 00\00
                        // subkey is skipped by the null check.
                        key.OpenSubKey($"{keyItem}\\00\\00", true)?.SetValue("Scaling", int.Parse((string)((RadioButton)sender).Tag));
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, such as no write access to HKLM or a non-numeric Tag, shows an
                // error window instead of throwing, and configurations written before it keep
                // their new value.
                new MessageBox() { Title = "설정에 실패하였습니다.", Content = "화면 비율을 변경하지 못했습니다." }.Show();
            }
        }
    }
}
