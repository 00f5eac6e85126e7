/*
 * Small control whose button click opens a Windows Forms ColorDialog modally, blocking until the
 * user closes it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace Launcher.src.components.common
{
    /// <summary>
    /// Interaction logic for ColorPicker.xaml
    /// </summary>
    public partial class ColorPicker : System.Windows.Controls.UserControl
    {
        public ColorPicker()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ColorDialog dialog = new ColorDialog();
            dialog.ShowDialog();
        }
    }
}
