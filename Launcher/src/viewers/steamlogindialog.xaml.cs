/*
 * A WPF window that records which of its two buttons was clicked in Answer and then closes; the
 * caller reads Answer after the window closes.
 */
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;

namespace Launcher.src.viewers
{
    public partial class SteamLoginDialog : Window
    {
        /// <summary>
        /// Starts as No, so closing with a key or the title bar reports No.
        /// </summary>
        public DialogResult Answer { get; set; } = System.Windows.Forms.DialogResult.No;

        public SteamLoginDialog()
        {
            InitializeComponent();
        }

        private void Window_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape and Return both close without touching Answer.
            if(e.Key == Key.Escape || e.Key == Key.Return)
            {
                this.Close();
            }
        }

        private void UserLogin_Click(object sender, RoutedEventArgs e)
        {
            // Only this handler sets Yes.
            this.Answer = System.Windows.Forms.DialogResult.Yes;
            this.Close();
        }

        private void Login_Click(object sender, RoutedEventArgs e)
        {
            this.Answer = System.Windows.Forms.DialogResult.No;
            this.Close();
        }
    }
}
