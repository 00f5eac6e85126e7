/*
 * Prompt window: Text sets the prompt, IsPassword chooses between the password box and the text
 * box, Input reads whichever one is in use, and Answer becomes OK only through the OK button.
 */
using System.Windows;

namespace MenuPanel
{
    public partial class InputBox : Window
    {
        public InputBox()
        {
            InitializeComponent();
        }

        // The prompt shown above the input.
        public string Text
        {
            get { return PromptText.Text; }
            set { PromptText.Text = value; }
        }

        /// <summary>
        /// The flag is kept in its own field, so IsPassword reads back what was set rather than the
        /// controls' visibility, and it is false until set.
        /// </summary>
        bool _isPassword;
        public bool IsPassword
        {
            get { return _isPassword; }
            set
            {
                _isPassword = value;
                PasswordField.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                TextField.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public string Input
        {
            get { return IsPassword ? PasswordField.Password : TextField.Text; }
        }

        /// <summary>
        /// Only Ok_Click sets OK and the setter is private, so any other way of closing leaves
        /// Cancel.
        /// </summary>
        public System.Windows.Forms.DialogResult Answer { get; private set; } = System.Windows.Forms.DialogResult.Cancel;

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            Answer = System.Windows.Forms.DialogResult.OK;
            Close();
        }
    }
}
