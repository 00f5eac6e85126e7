using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace Launcher.src.viewers
{
    /// <summary>
    /// The custom start popup: the banner and image files chosen in the menu settings.
    /// </summary>
    public partial class PopupViewer : Window
    {
        private readonly string href;

        public PopupViewer(string banner, string image, string href)
        {
            InitializeComponent();
            this.Banner.Source = new BitmapImage(new Uri(banner));
            this.PopupImage.Source = new BitmapImage(new Uri(image));
            this.href = href;
        }

        /// <summary>
        /// Opens the link where one is set.
        /// </summary>
        private void Popup_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.href != string.Empty)
            {
                Process.Start(this.href);
            }
        }
    }
}
