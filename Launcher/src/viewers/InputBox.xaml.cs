using System.Windows;
using System.Windows.Forms;

namespace Launcher.src.viewers
{
    public partial class InputBox : Window
    {
        /// <summary>
        /// Cancel unless OK is pressed, so closing by the title bar counts as Cancel.
        /// </summary>
        public DialogResult Answer { get; set; } = System.Windows.Forms.DialogResult.Cancel;

        /// <summary>
        /// The prompt shown above the input.
        /// </summary>
        public string Text
        {
            get { return Prompt.Text; }
            set { Prompt.Text = value; }
        }

        /// <summary>
        /// Hides the typed text by using the password box instead of the text box.
        /// </summary>
        public bool IsPassword
        {
            get { return PasswordInput.Visibility == Visibility.Visible; }
            set
            {
                PasswordInput.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                InputText.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public string Input
        {
            get { return IsPassword ? PasswordInput.Password : InputText.Text; }
        }

        public InputBox()
        {
            InitializeComponent();
        }

        private void OkBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Answer = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Answer = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
    }
}
