using System;
using System.Windows;

namespace Launcher.src.viewers
{
    public partial class MessageBox : Window
    {
        public delegate void CloseAction();

        /// <summary>
        /// Called once the window has closed, whichever way it was closed.
        /// </summary>
        public CloseAction CloseEvent { get; set; }

        public MessageBox()
        {
            InitializeComponent();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            CloseEvent?.Invoke();
        }

        private void OkBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
